/*
 * Holds six tutorial messages and shows one at a time in a TextBoxBehaviour by assigning its Text
 * property, choosing the message by index through setText.
 */
using UnityEngine;

public class TutorialTextScript : MonoBehaviour {

    public TextBoxBehaviour formatedText;

    /// <summary>
    /// Line breaks are embedded as \n, and the leading newlines in the later messages are passed on
    /// as part of the text.
    /// </summary>
    private string text = "Hi,\nI'm the tutorial turtle, \nand I'll show you the game.\nFirst of all,\nI wanna show you the pump\nand the Bottle. \nIf you push the pump \nyou will get much mucus \nin the bottle,\nand meanwhile the race \nyou will be faster.\nNow please push the pump button";

    private string text1 = "\n\n\n\n\n\nPush it, until the bottle\nwill full with mucus";

    private string text2 = "\n\nYeh, you are great!\nNow, there are \nonly one thing left.\nThere is a map,\nat the top of the screen\nwhere you can chek \nyour race position\n";

    private string text3 = "\n\n\nNow keep pushing\nUntil the race start";

    private string text4 = "\nHi \nnow as you see we are the last\nin this race but, \ni've a good idea\nUse your skills, \nto get better position";

    private string text5 = "\n\n\nNow click on the pulzing one\nand choose the bottom snail\nbecause it is the leader\n";

    // Use this for initialization
    void Start() {
    }

    /// <summary>
    /// Index 0 selects text and 1 to 5 select text1 to text5; any other index leaves the displayed
    /// text unchanged.
    /// </summary>
    public void setText(int i) {
        switch (i) {
            case 0:
                this.formatedText.Text = text;
                break;
            case 1:
                this.formatedText.Text = text1;
                break;
            case 2:
                this.formatedText.Text = text2;
                break;
            case 3:
                this.formatedText.Text = text3;
                break;
            case 4:
                this.formatedText.Text = text4;
                break;
            case 5:
                this.formatedText.Text = text5;
                break;
        }
    }
}

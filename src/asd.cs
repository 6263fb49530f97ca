/*
 * Inspector-driven tool: when execute is ticked, the next Update calls the chosen getHead, getBody
 * or getShell on ess with the matching index, writes a summary to message, and clears execute.
 */
using UnityEngine;

public class asd : MonoBehaviour 
{
   
	public ExtractSnailParts ess;

	public bool extractHead;
	public bool extractBody;
	public bool extractShell;

	public bool execute;
	
	public bool resetMessgage;

	public string message;

	public int head;
	public int body;
	public int shell;

	// Update is called once per frame
	void Update () 
	{
		if(resetMessgage)
		{
			message = string.Empty;
			resetMessgage = false;
		}
		if(execute)
		{
			string m = string.Empty;
			if(extractHead)
			{
                ess.getHead(head);
                m += "head ";
			}
			
			if(extractBody)
			{
                ess.getBody(body);
                m += "body ";
			}
			
			if(extractShell)
			{
				ess.getShell(shell);
                m += "shell ";

			}
			// With head and shell ticked the message reads "head shell extracted"; with none
			// ticked it is just "extracted".
			m += "extracted";

            message = m;
            execute = false;
        }
	}
}

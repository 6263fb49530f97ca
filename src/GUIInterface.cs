/*
 * Every GUIInterface adds itself to one static list in Awake and leaves it in OnDestroy, so the
 * list spans all loaded scenes. Each static ...All method raises its event on every listed
 * component that has subscribers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The race's GUI events: StartController and EndController on the same object subscribe, and the
/// race controller raises them on every live interface.
/// </summary>
public class GUIInterface : MonoBehaviour
{
	public delegate void PauseGame();
	public delegate void ContinueGame();
	public delegate void EndGame();
	public delegate void Exit();
	public delegate void SetEndGameData(Vector3 position);

	public event Action myStartGame;
	public event Action<Vector3, float> mySetStartGameData;
	public event PauseGame myPauseGame;
	public event ContinueGame myContinueGame;
	public event EndGame myEndGame;
	public event SetEndGameData mySetEndGameData;
	public event Exit myExit;

	private static readonly List<GUIInterface> all = new List<GUIInterface>();

	void Awake()
	{
		all.Add(this);
	}

	void OnDestroy()
	{
		all.Remove(this);
	}

	private static void each(Action<GUIInterface> raise)
	{
		// Walks a copy, so handlers that create or destroy interfaces do not disturb the
		// enumeration; the null test skips components Unity already reports as destroyed.
		foreach (GUIInterface gui in all.ToArray()) {
			if (gui != null) raise(gui);
		}
	}

	/// <summary>
	/// Interfaces with no subscriber for an event are passed over, so raising never fails on an
	/// empty event.
	/// </summary>
	internal static void StartGameAll() { each(g => { if (g.myStartGame != null) g.myStartGame(); }); }
	internal static void SetStartGameDataAll(Vector3 position, float countDownTime) { each(g => { if (g.mySetStartGameData != null) g.mySetStartGameData(position, countDownTime); }); }
	internal static void PauseGameAll() { each(g => { if (g.myPauseGame != null) g.myPauseGame(); }); }
	internal static void ContinueGameAll() { each(g => { if (g.myContinueGame != null) g.myContinueGame(); }); }
	internal static void EndGameAll() { each(g => { if (g.myEndGame != null) g.myEndGame(); }); }
	internal static void SetEndGameDataAll(Vector3 position) { each(g => { if (g.mySetEndGameData != null) g.mySetEndGameData(position); }); }
	internal static void ExitAll() { each(g => { if (g.myExit != null) g.myExit(); }); }
}

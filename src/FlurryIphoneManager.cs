using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Az Apple Iphone-okra fejlesztett applikációk és a Flurry analitika csomaggal történő legkorábbi communikációját megvalósító osztály statikus felépítésből állt. 
/// </summary>
public class FlurryIphoneManager  {
	
	/// <summary>
	/// Flurry initializálva volt-e. 
	/// </summary>
	private static bool				isInitialized;
	
	/// <summary>
	///  Készít egy flurry menedzsert.
	/// </summary>
	public FlurryIphoneManager ( ) {
		
	}
	
	
	// DEBUG
	
	private static bool				debug = true;
	
	// INIT
	
	/// <summary>
	/// Inicializálás Id-val.
	/// </summary>
	public static void init( string flurryId ) {
		// Set before any event is logged, because the logEvent overloads only print when this flag
		// is true; calls made earlier just warn and are dropped.
		isInitialized = true;
		if ( debug ) Debug.Log( "Flurry init" );
	}
	
	// LOG
	
	/// <summary>
	/// Esemény logolása kimeneti strin nélkül ( itt csak számoltuk őket ).
	/// </summary>
	public static void logEvent(string eventName){
		// Untimed events pass false, so both overloads share one path and one initialization
		// check.
		logEvent ( eventName, false );
	}
	
	/// <summary>
	/// Esemény logolása kimeneti strin nélkül ( itt csak számoltuk őket ).
	/// </summary>
	public static void logEvent(string eventName, bool isTimed){
		if ( isInitialized ) {
			if ( debug ) Debug.Log( "FlurryBinding.logEvent("+eventName+", "+isTimed+");" );
		}
		else {
			// Events logged before init are never queued or replayed; only a warning is left.
			Debug.LogWarning( "Flurry nem lett inicializalva" );	
		}
	}
	
	/// <summary>
	/// Esemény logolása paraméterekkel és kimeneti string-gel.
	/// </summary>
	public static void logEventWithParameters(string eventName,System.Collections.Generic.Dictionary<string,string> parameters){
		logEventWithParameters ( eventName, parameters, false );
	}
	
	/// <summary>
	/// Esemény logolása paraméterekkel és kimeneti string-gel. <paramref name="isTimed"/>
	/// </summary>
	public static void logEventWithParameters(string eventName,System.Collections.Generic.Dictionary<string,string> parameters, bool isTimed){
		if ( isInitialized ) {
			if ( debug ) {
				// Only built while debug is on, so parameters are not walked otherwise. An empty
				// dictionary gives an empty string, and a null one throws here.
				string parametersString = string.Empty;
				foreach ( KeyValuePair<string, string> pair in parameters ) {				
					// Each pair prints as "< key ; value >", so {a:1} reads "< a ; 1 >".
					parametersString += "< ";
					parametersString += pair.Key;
					parametersString += " ; ";
					parametersString += pair.Value;
					parametersString += " >";
				}
				Debug.Log( "FlurryBinding.logEventWithParameters("+eventName+", "+ parametersString +", "+isTimed+");" );	
			}
		}
		else {
			Debug.LogWarning( "Flurry nem lett inicializalva" );	
		}
	}
	
}

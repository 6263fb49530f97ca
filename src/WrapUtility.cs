/*
 * Word-wraps text in two ways: a plain string by character count, and a list of TCharacter by
 * measured word width. Both return one entry per line, and both return the whole input as a single
 * line when the limit is 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AssemblyCSharp.Debug;

public static class WrapUtility {
	/// <summary>
	/// Wraps the by text length.
	/// </summary>
	/// <returns>The input text, wrapped by the specified lineLength.</returns>
	/// <param name="initialtext">Initialtext.</param>
	/// <param name="lineLength">Max Length for one line.</param>
	public static List<string> wrapByTextLength(string initialtext, int lineLength = 0) {
		List<string> resultLines = new List<string>();
		// Newlines become Environment.NewLine; a newline surrounded by spaces then forms its own
		// word, which ends the current line.
		initialtext = initialtext.Replace("\n", Environment.NewLine);

		if (lineLength == 0) {
			resultLines.Add(initialtext);
			return resultLines;
		}

		// Words are split on single spaces only. A word longer than lineLength is never broken and
		// gets a line of its own.
		string[] words = initialtext.Split(' ');
		int currrentLength = 0;
		string currentLine = null;

		foreach (string w in words) {
			if (currentLine == null) {
				currrentLength += w.Length;
				currentLine = w.TrimStart();
				continue;
			} else if (w == Environment.NewLine) {
				resultLines.Add(currentLine);
				currentLine = string.Empty;
				currrentLength = 0;
				continue;
			}

			if (currrentLength == 0) {
				currrentLength += w.Length;
				currentLine += w.TrimStart();
			} else if (currrentLength + w.Length + 1 <= lineLength) {
				currentLine = currentLine + " " + w;
				currrentLength += (w.Length+1);
			} else {
				resultLines.Add(currentLine);
				currentLine = string.Empty;
				currentLine += w.TrimStart();
				currrentLength = w.Length;
			}
		}
		// The last line is added only when it is not empty.
		if (currentLine != string.Empty) {
			resultLines.Add(currentLine);
		}

		return resultLines;
	}

	/// <summary>
	/// Wraps the by text width.
	/// </summary>
	/// <returns>The input text, wrapped by the specified width.</returns>
	/// <param name="initialText">Initial text.</param>
	/// <param name="lineWidth">Line width.</param>
	public static List<List<TCharacter>> wrapByTextWidth (List<TCharacter> initialText, int lineWidth) {
		List<List<TCharacter>> resultLines = new List<List<TCharacter>>();

		if (lineWidth == 0) {
            if (_DEBUG.logLengthWrapping) {
                LogInterface.Console.writeToConsole("Wrap width is 0. Returning original text.");
            }
			resultLines.Add(initialText);
			return resultLines;
		}

		List<TCharacter> currentLine = new List<TCharacter>();
		float currrentWidth = 0;

		List<TWord> words = TWord.splitToWords(initialText);
		foreach (TWord w in words) {
            if (_DEBUG.logLengthWrapping) {
                LogInterface.Console.writeToConsole("Processing word: " + w.ToString() + " - Width: " + w.Width);
            }

			// Each fitting word is preceded by a space character that takes its font and mesh
			// builder id from the word's first character, so words need at least one character;
			// the space's width is not added to currrentWidth.
			if (currrentWidth + w.Width <= lineWidth) {
				currentLine.Add(new TCharacter(' ', w.Characters[0].FontType, w.Characters[0].MeshBuilderId));
				foreach (TCharacter c in w.Characters) {
					currentLine.Add(c);
				}
				currrentWidth += w.Width;

				if (_DEBUG.logLengthWrapping) {
					LogInterface.Console.writeToConsole("  Word fits in current line. New line length is " + currrentWidth);
				}
			} else {
				// A word wider than the line is only warned about and still placed whole on a new
				// line.
				if (w.Width > lineWidth) {
					Debug.LogWarning(string.Format("Word is wider ({0}) than maximum line width! ({1})", w.Width, lineWidth));
				}

				// save current line
				if (currentLine.Count > 0) {
					resultLines.Add(currentLine);

                    if (_DEBUG.logLengthWrapping) {
						string lineStr = string.Empty;
						foreach (TCharacter x in currentLine) {
							lineStr += x.ToString();
						}
                        LogInterface.Console.writeToConsole(" Adding line to result set: " + lineStr);
                    }
				}

				// start a new one
				currentLine = new List<TCharacter>();
				currrentWidth = 0;

				// The word is trimmed at its start with TWord.TrimStart, so a new line does not
				// start with leading characters; its width is read after trimming.
				w.TrimStart();
				foreach (TCharacter c in w.Characters) {
					currentLine.Add(c);
				}
				currrentWidth = w.Width;

                if (_DEBUG.logLengthWrapping) {
                    LogInterface.Console.writeToConsole("  Adding first word in line: " + w.ToString());
                }
			}
		}
		
		// Adds the last line if it has any characters.
		if (currentLine.Count > 0) {
			resultLines.Add(currentLine);
		}
		
		return resultLines;
	}
}

using UnityEngine;
using System.Text;
using System.IO;
using System;
using System.Globalization;

/// <summary>
/// Rewrites every .anim file in animationFolder into exportPath, with position curve values
/// multiplied by the UIRoot scale.
/// </summary>
public class LoveLifeAnimationExport : MonoBehaviour {

	public string exportPath;
	public string animationFolder;

	public CharacterAnimation characterAnimation;

	Vector3 translationScale = Vector3.one;

	public void Export()
	{
		UIRoot uiRoot = characterAnimation.GetComponentInParent<UIRoot>();
		// For example a root scale of 0.0025 turns a keyframe x of 400 into 1.
		translationScale = uiRoot.transform.localScale;//the animations are defined at this scale, and we want to rescale them according to the current scale.

		if(!Directory.Exists(exportPath))
		{
			Directory.CreateDirectory(exportPath);
		}

		string[] animsToExport = Directory.GetFiles(animationFolder, "*.anim");
		foreach(string filePath in animsToExport)
		{
			ExportFileForLoveLife(filePath);
		}
	}

	void ExportFileForLoveLife(string file)
	{
		string fileName = Path.GetFileName(file);
		// Plain concatenation, so exportPath must end with a separator.
		string newFile = exportPath + fileName;

		StringBuilder outputText = new StringBuilder();

		// The two flags track which YAML block is being read, because the file is parsed line by
		// line.
		bool inPositionCurve = false;
		bool inScaleCurve = false;

		// A curve's attribute line follows its data, so each curve's attribute is read ahead.
		string[] fileLines = File.ReadAllLines(file);
		int lineNumber = -1;

		using (var loadedFile = new FileStream(file, FileMode.Open, FileAccess.Read))
		{
			using (var inputReader = new StreamReader(loadedFile))
			{
				while (!inputReader.EndOfStream)
				{
					bool outputLine = false;
					string currentLine = inputReader.ReadLine();
					lineNumber++;

					//This file is yaml, see information here:
					//http://docs.unity3d.com/Documentation/Components/index.html?target=file-AnimationClip
					//http://docs.unity3d.com/Documentation/Manual/FormatDescription.html
					//http://docs.unity3d.com/Documentation/Components/class-Keyframe.html
					//http://unifycommunity.com/wiki/index.php?title=Unity_Keyframe_Speed_and_Angle
					//http://answers.unity3d.com/questions/44674/how-to-read-animation-curve-data.html

					//Important parts of file (will try to update the relevant keyframe segments to 
					//compensate for the scale of the canvas and the explicit values used).

					//--- !u!74 &7400018
					//AnimationClip:
					//  m_PositionCurves:
					//  - curve:
					//      m_Curve:
					//      - time: 0
					//        value: {x: 0, y: 0, z: 0}
					//        inSlope: {x: 0, y: 0, z: 0}
					//        outSlope: {x: 0, y: 0, z: 0}
					//      - time: 0.66666675
					//        value: {x: 0, y: 0, z: 0}
					//        inSlope: {x: 0, y: 0, z: 0}
					//        outSlope: {x: 0, y: 0, z: 0}
					//      - time: 1.3333335
					//        value: {x: -35.21, y: 63.55, z: 0}
					//        inSlope: {x: -40.925583, y: 512.630066, z: 0}
					//        outSlope: {x: -40.925583, y: 512.630066, z: 0}
					//    path: 
					//  

					if (currentLine.Contains("- curve:") && CurveAttribute(fileLines, lineNumber).Contains("m_LocalPosition"))
					{
						//This section Only affects the curves of m_LocalPosition
						//Eg:attribute: m_LocalPosition.x, below the curve's keyframes
						inPositionCurve = true;
					}
					else if (inPositionCurve)//this section contains all the m_LocalPositions data, the rest of the file should be left alone
					{
						// Here the value after the first colon is read as a single number and
						// scaled by translationScale.x only.
						if (currentLine.Contains("value") || currentLine.Contains("inSlope") || currentLine.Contains("outSlope"))
						{
							int firstColon = currentLine.IndexOf(':');

							string currentValue = currentLine.Substring(firstColon + 1, currentLine.Length - firstColon - 1).Trim();

							float amountToRescale = ToolBox.ParseFloat(currentValue);//we just rescale x.

							//Unfortunately, small values in these animation conversions are output as scientific notation.  To mitigate this effect, just set them to zero in this case.
							amountToRescale *= translationScale.x;
							
							// Tiny products are zeroed so they are written without scientific
							// notation.
							if(Mathf.Abs(amountToRescale) < 0.0001f)
							{
								amountToRescale = 0;
							}

							outputText.Append(currentLine.Substring(0, firstColon+1));//keep the initial information about the attribute being scaled
							outputText.AppendFormat(CultureInfo.InvariantCulture, " {0}\n", amountToRescale);
							outputLine = true;
						}
						else if (currentLine.Contains("attribute"))//Signals the end of the m_LocalPositions data in the default AnimationClip file.
						{
							inPositionCurve = false;
						}

					}

					// Despite its name, inScaleCurve is set inside m_PositionCurves and cleared at
					// m_ScaleCurves, so it covers the position curves block.
					if (inScaleCurve)
					{
						if (currentLine.Contains("m_ScaleCurves"))
						{
							inScaleCurve = false;
						}
						else if (currentLine.Contains("value") || currentLine.Contains("inSlope") || currentLine.Contains("outSlope"))
						{
							WritePositionCurve(outputText, currentLine);
							outputLine = true;
						}
					}
					else if (currentLine.Contains("m_PositionCurves"))
					{
						inScaleCurve = true;
					}


					//If we don't rescale this data, just write it verbatim into the file
					if (!outputLine)
					{
						outputText.AppendLine(currentLine);
					}
				}
			}

		}//using
		
		File.WriteAllText(newFile, outputText.ToString());

	}
	/// <summary>
	/// The attribute line of the curve that starts at curveLine, or an empty string for a curve
	/// with none.
	/// </summary>
	string CurveAttribute(string[] lines, int curveLine)
	{
		for (int i = curveLine + 1; i < lines.Length && !lines[i].Contains("- curve:"); i++)
		{
			if (lines[i].Contains("attribute:"))
			{
				return lines[i];
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// Parses a "{x: a, y: b, z: c}" value and scales each axis. The line must have exactly this
	/// three-part form, or the indexing throws.
	/// </summary>
	void WritePositionCurve(StringBuilder outputText, string line)
	{

		int firstColon = line.IndexOf(':');
		
		string currentValue = line.Substring(firstColon + 1, line.Length - firstColon - 1).Trim();

		currentValue = currentValue.Replace("{", string.Empty);
		currentValue = currentValue.Replace("}", string.Empty);
		
		string[] xyzValues = currentValue.Split(',');
		
		string xValue = xyzValues[0].Split(':')[1];
		string yValue = xyzValues[1].Split(':')[1];
		string zValue = xyzValues[2].Split(':')[1];
		
		float x = ToolBox.ParseFloat(xValue);
		float y = ToolBox.ParseFloat(yValue);
		float z = ToolBox.ParseFloat(zValue);
		
		//scale what we need to
		x *= translationScale.x;
		y *= translationScale.y;
		z *= translationScale.z;

		// Doubled braces write literal braces; e.g. {x: 400, y: 0, z: 0} at scale 0.0025 becomes
		// {x: 1, y: 0, z: 0}.
		string newXyzValues = string.Format(CultureInfo.InvariantCulture, " {{x: {0}, y: {1}, z: {2}}}\n", x, y, z);

		outputText.Append(line.Substring(0, firstColon + 1));
		outputText.Append(newXyzValues);
	}

}

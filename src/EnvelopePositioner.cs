/*
 * Computes slot positions for up to three rows of envelopes; each row starts at its row
 * transform's local position and steps right by horizontalOffset per slot. Results fill a fixed
 * array of 15 in row order, so the three amounts must total 15 or fewer, and unused slots stay at
 * zero.
 */
using UnityEngine;

public class EnvelopePositioner : MonoBehaviour
{
 public Transform row1Transform; // Parent transform
 public Transform row2Transform;
 public Transform row3Transform;

 public int row1Amount; // child amount
 public int row2Amount;
 public int row3Amount;

 public float horizontalOffset;

 public Vector3[] GetPositions()
 {
  Vector3[] rowArray = new Vector3[15];
  int index = 0;

  for (int i = 0; i < row1Amount; ++i)
  {            
   rowArray[index++] = new Vector3(row1Transform.localPosition.x + (i*(horizontalOffset)), row1Transform.localPosition.y, 0);
  }

  for (int i = 0; i < row2Amount; ++i)
  {                     
   rowArray[index++] = new Vector3(row2Transform.localPosition.x + (i*(horizontalOffset)), row2Transform.localPosition.y, 0);          
  }

  for (int i = 0; i < row3Amount; ++i)
  {                     
   rowArray[index++] = new Vector3(row3Transform.localPosition.x + (i*(horizontalOffset)), row3Transform.localPosition.y, 0);          
  }
        
  return rowArray;
 }
}

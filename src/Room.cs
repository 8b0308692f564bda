/*
 * Holds one rectangular room's size, position, type and cell grid. OpenCorridor opens a three-cell
 * gap in one wall of item and records that side in drawCorridor: 1 the top row, 2 the bottom row,
 * 3 the left column, 4 the right column.
 */
using UnityEngine;
using System.Collections.Generic;

public class Room {
	public int id;
	public int width;
	public int height;
	public Vector2 position;
	public Vector2 center;
	public RoomType type;
	public bool hide = true;

	public int[,] item;
	public List<int> alignmentX = new List<int>();
	public List<int> alignmentY = new List<int>();
	public bool[] drawCorridor = new bool[5];

	public void OpenCorridor(int d){
		int cx,cy;
		switch (d) {
		case 1:
			// The counter starts two before the centre and is incremented before each write, so it
			// opens centre-1, centre and centre+1. Example: center.x 5 opens columns 4, 5 and 6.
			// item must already be allocated.
			cx = (int)center.x - 2;
			cy = height - 1;
			for (int i = 0; i < 3; i++) {
				cx++;
				item [cx, cy] = 1;
			}
			break;
		case 2:
			cx = (int)center.x - 2;
			cy = 0;
			for (int i = 0; i < 3; i++) {
				cx++;
				item [cx, cy] = 1;
			}
			break;
		case 3:
			cx = 0;
			cy = (int)center.y - 2;
			for (int i = 0; i < 3; i++) {
				cy++;
				item [cx, cy] = 1;
			}
			break;
		case 4:
			cx = width-1;
			cy = (int)center.y - 2;
			for (int i = 0; i < 3; i++) {
				cy++;
				item [cx, cy] = 1;
			}
			break;
		}
		drawCorridor [d] = true;
	}
}

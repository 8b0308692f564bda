/*
 * Builds a small bamboo map on the RandomWorld grid, marking used cells with 1 in map. SetSize
 * must run first to allocate map; the caller then sets entryD and calls StartCreat. StartCreat
 * lays ground, places a pair of three-tile entries on opposite edges, walls the rest of the
 * border, digs corridors inward from the entries and scatters enemies. Each entry tile gets a
 * ChangeMap that leads back to the map that was current, at the coordinate stored for its side.
 * SetPlayerCoordinate puts the player just inside the entry of a given side.
 */
using UnityEngine;
using System.Collections.Generic;

public class RandomBamboo : RandomWorld {
	/// <summary>
	/// Indexed by side: 1 left, 2 right, 3 bottom, 4 top, as the entry builders assign them. Each
	/// holds the grid cell just inside the middle entry tile, and index 0 is not written here.
	/// </summary>
	public Vector3[] entryCoordinate = new Vector3[5];
	/// <summary>
	/// Per side, the big-map coordinate given to that entry's ChangeMap, which is where the player
	/// lands on leaving through it.
	/// </summary>
	public Vector3[] worldCoordinate = new Vector3[5];

	public GameObject[] enemys;

	public int roomNum;
	public int entryD;	//0水平1垂直
	/// <summary>
	/// Counts rooms built by CreatFissionRoom. From the second room on, each open side closes when
	/// Random.Range(0,100) exceeds 50, which is 49 chances in 100.
	/// </summary>
	private int nowFission;
	public Vector2[] fissionStrat = new Vector2[5];

	List<Vector2> fissionStarts = new List<Vector2>();		//分裂起点
	List<int[]> fissionDirections = new List<int[]>();			//分裂方向
	List<Vector2> fissionSizes = new List<Vector2>();		//分裂的地图大小
	int maxFission = 3;
	public override void Start(){
	}

	public void StartCreat(){
		
		CreatGroud (objects [0], null,0,0);
		if (entryD == 0) {
			//创造水平入口
			CreatHorizantalEntry ();
		} else {
			//创造垂直入口
			CreatVerticalEntry ();
		}

		// Walls are placed after the entries, so entry cells, already marked 1, stay open.
		CreatWall ();

		CreatEntryCorridor ();

		CreatEnemy ();
	}

	void CreatEnemy(){
		// The int overload excludes the maximum, so 30 to 40 enemies are made.
		int num = Random.Range (30,41);
		for (int i = 0; i < num; i++) {
			GameObject g = Instantiate (enemys [0]);
			SetRandomGameObject (g);
			g.transform.SetParent (this.transform);
		}
	}

	void CreatWall(){
		for (int x = 0; x < width; x++) {
			for (int y = 0; y < height; y++) {
				if (x == 0 || x == width - 1 || y == 0 || y == height - 1) {
					if(map[x,y]==0){
						GameObject g = Instantiate (objects [4]);
						SetGameObjectPosition (g, new Vector2 (x, y));
						map [x, y] = 1; 
					}
				}
			}
		}
	}

	void CreatItem(){
		GameObject g = Instantiate (objects [3]);
		g.transform.SetParent (this.transform);
		SetRandomGameObject (g);
	}

	/// <summary>
	/// Lays a floor block of (2·wr+3) by (2·hr+3) tiles with its lower-left corner at sP. It digs a
	/// three-wide, ten-long corridor out of each side whose d flag is 1, then queues a randomly
	/// sized room at each corridor end in the fission lists. d is ordered top, bottom, left, right
	/// and is changed in place.
	/// </summary>
	void CreatFissionRoom(Vector2 sP,int[] d,int wr=3,int hr=3){

		for (int i = 0; i < d.Length; i++) {
			if (nowFission > 0 && d [i] == 1 && Random.Range (0, 100) > 50) {
				d [i] = 0;		//0代表已分裂
			}
		}

		// Example: wr 3 gives a width of 9. The top exit starts at column 3 of 0–8, so corridor
		// columns 3, 4 and 5 sit centred.
		int width = wr * 2 + 3;
		int height = hr * 2 + 3;
		for (int x = 0; x < width; x++) {
			for (int y = 0; y < height; y++) {
				// Grid cells become world positions by shifting by half the map size and adding
				// 0.5 to reach the tile centre; the same mapping recurs throughout.
				Vector3 vector = new Vector3 (-this.width / 2 + x + sP.x+0.5f, -this.height / 2 + y + sP.y+0.5f, 0);
				GameObject g = Instantiate (objects [1], vector, Quaternion.identity);
				g.transform.SetParent (this.transform);
			}
		}
		float fx = (width - 3) / 2+sP.x;
		float fy = height - 1+sP.y;

		float bx = fx;
		float by = sP.y;

		float lx = sP.x;
		float ly = (height - 3) / 2 + sP.y;

		float rx = width - 1 + sP.x;
		float ry = ly;

		for (int i = 0; i < 3; i++) {
			if (d [0] == 1) {
				CreatCorridor (new Vector2 (fx, fy), new Vector2 (fx, fy+10), 1);
				fx++;
			}
			if (d [1] == 1) {
				CreatCorridor (new Vector2 (bx, by), new Vector2 (bx, by-10), 1);
				bx ++;
			}		
			if (d [2] == 1) {
				CreatCorridor (new Vector2 (lx, ly), new Vector2 (lx-10, ly), 1);
				ly++;
			}
			if (d [3] == 1) {
				CreatCorridor (new Vector2 (rx, ry), new Vector2 (rx+10, ry), 1);
				ry++;
			}
		}
		nowFission++;
			//创造下一个分支的房间
			if (d [0] == 1) {
				wr = Random.Range (3, 9);
				hr = Random.Range (3, 9);
				// The start is chosen so that the new room's bottom exit lines up with the three
				// corridor columns: fx has moved past them by 3, and the new room's exit lies wr+3
				// columns plus offset in from its start.
				fissionStarts.Add (new Vector2 (fx - (3 + wr), fy+10));
				// A queued room keeps closed the side facing back to its parent, so a room above
				// gets no bottom exit.
				int[] temp = { 1, 0, 1, 1 };
				fissionDirections.Add (temp);
				fissionSizes.Add (new Vector2 (wr, hr));
			}
			if (d [1] == 1) {
				wr = Random.Range (3, 9);
				hr = Random.Range (3, 9);
				// Subtracting the new room's height minus one puts its top row on the corridor
				// end.
				fissionStarts.Add (new Vector2 (bx - (3 + wr), by-10-(hr*2+2)));
				int[] temp = { 0, 1, 1, 1 };
				fissionDirections.Add (temp);
				fissionSizes.Add (new Vector2 (wr, hr));
			}
			if (d [2] == 1) {
				wr = Random.Range (3, 9);
				hr = Random.Range (3, 9);
			fissionStarts.Add (new Vector2 (lx-10-(wr*2+2), ly - (3 + hr)));
				int[] temp = { 1, 1, 1, 0 };
				fissionDirections.Add (temp);
				fissionSizes.Add (new Vector2 (wr, hr));
			}
			if (d [3] == 1) {
				wr = Random.Range (3, 9);
				hr = Random.Range (3, 9);
			fissionStarts.Add (new Vector2 (rx+10, ry - (3 + hr)));
				int[] temp = { 1, 1, 0, 1 };
				fissionDirections.Add (temp);
				fissionSizes.Add (new Vector2 (wr, hr));
			}

	}
	void CreatBossRoom(){

		CreetRoom (20,this.width/2-15,this.height/2-15,objects[1],20);

	}
	public void SetSize(){
		// A zero width or height falls back to 40. The reallocation discards any earlier
		// occupancy.
		if (width == 0) {
			width = 40;
		}
		if (height == 0) {
			height = 40;
		}
		map = new int[width,height];
	}

	void CreatEntryCorridor(){
		// Each corridor runs 6 cells inward. Three lines offset by -1, 0 and +1 from the recorded
		// middle cell make it three wide, matching the entry tiles.
		int length = 3 + 3;//半长度+width
		for (int i = 0; i < 3; i++) {
			if (entryD == 0) {
				Vector2 sPoint;
				sPoint.x = entryCoordinate [1].x;
				sPoint.y = entryCoordinate [1].y+(i-1);
				Vector2 ePoint;
				ePoint.x = sPoint.x+length;
				ePoint.y = sPoint.y;
				if (i == 0) {
					// On the first line of the left entry, the corridor end moved down 3 is stored
					// in fissionStrat[1].
					fissionStrat [1] = ePoint;
					fissionStrat [1].y -= 3;
				}
				CreatCorridor (sPoint, ePoint,1);

				//second corridor
				sPoint.x = entryCoordinate [2].x;
				sPoint.y = entryCoordinate [2].y+(i-1);
				ePoint.x = sPoint.x-length;
				ePoint.y = sPoint.y;
				CreatCorridor (sPoint, ePoint,1);
			} else {
				Vector2 sPoint;
				sPoint.x = entryCoordinate [4].x+(i-1);
				sPoint.y = entryCoordinate [4].y;
				Vector2 ePoint;
				ePoint.x =sPoint.x;
				ePoint.y = sPoint.y-length;
				CreatCorridor (sPoint, ePoint);

				//second corridor
				sPoint.x = entryCoordinate [3].x + (i - 1);
				sPoint.y = entryCoordinate [3].y;
				ePoint.x = sPoint.x;
				ePoint.y = sPoint.y + length;
				CreatCorridor (sPoint, ePoint);
			}
		}
	}
	/// <summary>
	/// Lays floor along an L path: |Δx| tiles along x on the start row, then |Δy| tiles along y on
	/// the start column. The end cell itself gets no tile. Example: (2,5) to (2,15) gives ten tiles
	/// at y 5 through 14.
	/// </summary>
	public void CreatCorridor(Vector2 sPoint,Vector2 ePoint,int d=1){
		int width = (int)Mathf.Abs (sPoint.x - ePoint.x);
		int height = (int)Mathf.Abs (sPoint.y - ePoint.y);
		int nowX = (int)sPoint.x;
		int nowY = (int)sPoint.y;
		int directionX = sPoint.x < ePoint.x ? 1 : -1;
		int directionY = sPoint.y < ePoint.y ? 1 : -1;
		for (int i = 0; i < width; i++) {
			Vector3 vector = new Vector3 (-this.width / 2 + nowX+0.5f, -this.height / 2 + sPoint.y+0.5f, 0);
			GameObject g = Instantiate (objects [1], vector, Quaternion.identity);
			g.transform.SetParent (this.transform);
			nowX += directionX;
		}
		for (int i = 0; i < height; i++) {
			Vector3 vector = new Vector3 (-this.width / 2 + sPoint.x+0.5f, -this.height / 2 + nowY+0.5f, 0);
			GameObject g = Instantiate (objects [1], vector, Quaternion.identity);
			g.transform.SetParent (this.transform);
			nowY += directionY;
		}
	}
	//创造水平入口
	public void CreatHorizantalEntry(){
		GameObject entries = new GameObject ("HEntry");
		entries.transform.SetParent (this.transform);
		//left
		int x = 0;
		// The exclusive maximum keeps y at most height-4, so the third stacked tile lands at
		// height-2 or lower, inside the grid.
		int y = Random.Range (0, height - 3);
		for (int i = 0; i < 3; i++) {
			Vector3 vector = new Vector3 (-width / 2 + x+0.5f, -height / 2 + y+0.5f, 0);
			GameObject g = Instantiate (objects [5], vector, Quaternion.identity);
			g.transform.SetParent (entries.transform);
			AddChangeMap (g, 1);
			if (i == 1) {
				// The middle tile, moved one column inward, becomes the spawn cell and the
				// corridor start for this side.
				entryCoordinate [1] = new Vector2 (x + 1, y);
			}
			// Marking the cell keeps CreatWall from placing a wall on the entry.
			map [x, y] = 1;
			y++;
		}

		//right
		int rx = width - 1;
		int ry = Random.Range (0, height - 3);
		for (int i = 0; i < 3; i++) {
			Vector3 vector = new Vector3 (-width / 2 + rx+0.5f, -height / 2 + ry+0.5f, 0);
			GameObject g = Instantiate (objects [5], vector, Quaternion.identity);
			g.transform.SetParent (entries.transform);
			AddChangeMap (g, 2);
			if (i == 1) {
				entryCoordinate [2] = new Vector2 (rx - 1, ry);
			}
			map [rx, ry] = 1;
			ry++;
		}
	}
	//创造所有房间
	void CreatAllRoom(){
		// Regions are spaced 10 apart from 2; with width 40 the x origins are 2, 12 and 22.
		for (int x = 2; x < width - 10; x+=10) {
			for (int y = 2; y < height-10; y+=10) {
				CreetRoom (10, x, y, objects[1],10);
			}
		}
	}

	/// <summary>
	/// Carves a roughly square cave room. Its side is a random value from 90% of maxSize up to
	/// maxSize, so 20 gives 18–20. The RandomWorld helpers fill the cells using r and smooth them
	/// five times. Each open cell (0) whose map cell is still free becomes a tile of g under a new
	/// room object and is marked used. regioX and regioY must leave space for the full side inside
	/// map, or the indexing fails.
	/// </summary>
	public void CreetRoom(int maxSize,int regioX,int regioY,GameObject g,int r=10){
		roomNum++;
		GameObject room = new GameObject ("room"+roomNum);
		room.transform.SetParent (this.transform);
		int width = Random.Range ((int)(0.9f*maxSize), maxSize+1);
		int height = width;//regulation square

		int[,] cells = new int[width, height];
		GameObject[,] tiles = new GameObject[width, height];
		cells = RandomFillMap2 (cells,r, width, height);
		for (int i = 0; i < 5; i++) {
			cells=SmoothMap2 (cells,width,height);
		}
		for (int x = 0; x < width; x++) {
			for (int y = 0; y < height; y++) {
				if (cells[x,y]==0 && map[x+regioX,y+regioY]==0) {
					Vector3 vector = new Vector3 (-this.width / 2 + x+0.5f+regioX,-this.height / 2 +y+0.5f+regioY, 0);
					tiles [x,y] = Instantiate (g, vector, Quaternion.identity);
					tiles [x,y].transform.SetParent (room.transform);
					map [x+regioX, y+regioY] = 1;
				}
			}
		}
	}

	/// <summary>
	/// Every cell still 0 in map gets an objects[2] tile under a new Bam object.
	/// </summary>
	void CreatBam(){
		GameObject b = new GameObject ("Bam");
		b.transform.SetParent (this.transform);
		for (int x = 0; x < width; x++) {
			for (int y = 0; y < height; y++) {
				if (map[x,y]==0) {
					Vector3 vector = new Vector3 (-this.width / 2 + x+0.5f, -this.height / 2 + y+0.5f, 0);
					GameObject g = Instantiate (objects [2], vector, Quaternion.identity);
					g.transform.SetParent (b.transform);
				}
			}
		}
	}

	//创造垂直入口
	public void CreatVerticalEntry(){
		GameObject entries = new GameObject ("VEntry");
		entries.transform.SetParent (this.transform);
		//bottom
		int x = Random.Range (0, width - 3);
		int y = 0;
		for (int i = 0; i < 3; i++) {
			Vector3 vector = new Vector3 (-width / 2 + x+0.5f, -height / 2 + y +0.5f, 0);
			GameObject g = Instantiate (objects [5], vector, Quaternion.identity);
			g.transform.SetParent (entries.transform);
			AddChangeMap (g, 3);
			if (i == 1) {
				entryCoordinate [3] = new Vector2 (x, y + 1);
			}
			map [x, y] = 1;
			x++;
		}

		//top
		int rx = Random.Range (0, width - 3);
		int ry = height - 1;
		for (int i = 0; i < 3; i++) {
			Vector3 vector = new Vector3 (-width / 2 + rx+0.5f, -height / 2 + ry+0.5f, 0);
			GameObject g = Instantiate (objects [5], vector, Quaternion.identity);
			g.transform.SetParent (entries.transform);
			AddChangeMap (g, 4);
			if (i == 1) {
				entryCoordinate [4] = new Vector2 (rx, ry - 1);
			}
			map [rx, ry] = 1;
			rx++;
		}
	}
	//判断进入此地图的哪个入口，方便把主角放在相应位置
	void AddChangeMap(GameObject g,int direction){
		// The return target is whichever map MapManager holds as current when this runs. GoMap
		// generates before calling ChangeNowMap, so that target is the map being left.
		GameObject map = GameObject.Find ("MapManager").GetComponent<MapManagerr>().nowMap;
		g.GetComponent<ChangeMap> ().mapName = map.name;
		g.GetComponent<ChangeMap> ().coordinate = worldCoordinate [direction];
		g.GetComponent<ChangeMap> ().IsBigMap = true;
	}

	/// <summary>
	/// d picks the entry side (1–4). The player object found by name and the main camera both move
	/// to the world centre of that side's recorded cell.
	/// </summary>
	public void SetPlayerCoordinate(int d){
		float x = entryCoordinate [d].x;
		float y = entryCoordinate [d].y;
		Vector3 v = new Vector3 (-this.width / 2 + x+0.5f,-this.height/2 + y+0.5f,0);
		GameObject p = GameObject.Find ("Player");
		p.transform.position = v;
		Camera.main.transform.position = p.transform.position;
	}
}

/*
 * Describes a rectangular maze grid: on Awake it gathers its child tiles into a row-major list,
 * and it converts between world, grid and cell coordinates and answers wall queries. Grid
 * coordinates are world positions relative to this object's transform, with x growing right and y
 * going negative downward, so cell (column, row) has its top-left corner at (column * width, -row
 * * height). Each tile stores only its top and left walls; bottom and right walls are read from
 * the neighbouring tile, and anything outside the grid counts as a wall. GetAvaiableArea and
 * IsThereAWallBetweenCells build on these wall queries.
 */
using UnityEngine;
using System.Collections;

public class CM_WorldDescriptor : CM_LevelObject {
	public int m_iRowsCount = 6;
	public int m_iColumnsCount = 10;
	public float m_fCellBorder = 0.6f;
	/// <summary>
	/// Static, so every descriptor shares one cell size; the grid size and diagonal are computed
	/// from it only in Awake.
	/// </summary>
	public static Vector2 m_vCellSize = new Vector2(2.0f, 2.0f);

	public enum GridType {
		TYPE_SMALL,
		TYPE_MEDIUM,
		TYPE_BIG
	};

	public GridType SizeType {
		get { return m_eType; }
	}

	public int CellsCount {
		get { return m_iRowsCount*m_iColumnsCount; }
	}

	public int RowsCount {
		get { return m_iRowsCount; }
	}

	public int ColumnsCount {
		get { return m_iColumnsCount; }
	}
	
	public static Vector2 CellSize {
		get { return m_vCellSize; }
		set { m_vCellSize = value; }
	}
	
	public Vector2 GridSize {
		get { return m_vGridSize; }
	}

	public float GridDiagonal {
		get { return m_fGridDiagonal; }
	}

	public Vector3 GridWorldPosition {
		get { return gameObject.transform.position; }
	}
	
	public Vector3 TopLeftCorner {
		get { return FromGridToWorldPosition(new Vector3(0,0,0)); }
	}

	public Vector3 TopRightCorner {
		get { return FromGridToWorldPosition(new Vector3(m_iColumnsCount*m_vCellSize.x,0,0)); }
	}

	public Vector3 BottomLeftCorner {
		get { return FromGridToWorldPosition(new Vector3(0, -(m_iRowsCount*m_vCellSize.y),0)); }
	}

	public Vector3 BottomRightCorner {
		get { return FromGridToWorldPosition(new Vector3(m_iColumnsCount*m_vCellSize.x, -(m_iRowsCount*m_vCellSize.y),0)); }
	}

	public Vector3 Center {
		get { return FromGridToWorldPosition(new Vector3(m_iColumnsCount*m_vCellSize.x*0.5f, -(m_iRowsCount*m_vCellSize.y)*0.5f,0));}
	}

	public CM_WorldDescriptor() {
		
	}

	/// <summary>
	/// Builds a new list holding each tile's m_exportData, in cell index order.
	/// </summary>
	public ArrayList CopyWorldTiles {
		get {
			ArrayList vExportedTiles = new ArrayList();
			foreach(CM_WorldTile node in m_vWorldTiles)
				vExportedTiles.Add(node.m_exportData);
			return vExportedTiles;
		}
	}

	public override void Awake() {
		// Assegno un identificativo runtime all'oggetto appena creato e lo 
		// aggiungo alla lista dei figli della scena
		m_eObjectType = Type.TYPE_WORLD_DESCRIPTOR;
		base.Awake();

		// With the default 10x6 grid and 2x2 cells this gives a 20x12 grid and a diagonal of
		// sqrt(544), about 23.3.
		m_vGridSize = new Vector2(m_iColumnsCount*m_vCellSize.x, m_iRowsCount*m_vCellSize.y);
		m_fGridDiagonal = Mathf.Sqrt(m_vGridSize.x*m_vGridSize.x+m_vGridSize.y*m_vGridSize.y);
		m_vWorldTiles = new ArrayList(m_iRowsCount*m_iColumnsCount);
		
		// Ricavo le tile del mondo a partire dall'albero della scena
		if(UnityEngine.Debug.isDebugBuild && CellsCount != gameObject.transform.childCount) {
			// Only debug builds check that the child count equals rows times columns.
			UnityEngine.Debug.LogError("CM_WorldDescriptor.Start(): il numero di figli di 'Labyrinth' non coincide con il numero di tile attesi");
		}

		// La seguente, dato che si legge l'id della tile sopra, ordina le tile dalla Origine in basso a sinistra.
		// Per ogni riga della griglia...
		int iCurTile = 0;
		bool bTileFound = true;
		// For each index in turn it scans all children for the tile whose coordinates map to that
		// index, so the list ends up indexed by CellToVectorIndex. The first index with no
		// matching tile stops the loop and leaves the list short. Each child is expected to carry
		// a CM_WorldTile component.
		while(iCurTile < CellsCount && bTileFound) {
			// Se trova un elemento allora assumo che anche gli altri siano pieni e si interrompe il ciclo
			bTileFound = false;
			// ...scorro la lista dei figli e quando c'è un figlio che appartiene alla riga corrente lo aggiungo alle tile del mondo
			for(int i = 0; i < gameObject.transform.childCount; i++) {
				CM_WorldTile rCell = gameObject.transform.GetChild(i).GetComponent<CM_WorldTile>();
				Vector3 vCellKey = new Vector3(rCell.m_vTileCoord.x, rCell.m_vTileCoord.y, 0.0f);
				if(CellToVectorIndex(vCellKey) == iCurTile) {
					// Aggiungo la cella e interrompo il ciclo per lavorare sulla prossima riga
					m_vWorldTiles.Add(rCell);
					iCurTile++;
					bTileFound = true;
					break;
				}
			}
		}
		if(UnityEngine.Debug.isDebugBuild) {
			if(m_vWorldTiles.Count != CellsCount) {
				UnityEngine.Debug.LogError("CM_WorldDescriptor.Start(): il numero di tile nel vettore non coincide con il numero di tile atteso");
			}
			for (int i = 0; i < m_vWorldTiles.Count; i++) {
				if(m_vWorldTiles[i] == null) {
					UnityEngine.Debug.LogError("CM_WorldDescriptor.Start(): alcuni elementi del vettore di tile sono nulli");
				}
			}		
		}

		// Any other column count leaves m_eType at its default, TYPE_SMALL.
		if(ColumnsCount == 6) {
			m_eType =  GridType.TYPE_SMALL;
		} else if(ColumnsCount == 8) {
			m_eType = GridType.TYPE_MEDIUM;
		} else if(ColumnsCount == 10) {
			m_eType = GridType.TYPE_BIG;
		}
	}
	
	public override void Start() {
		base.Start();
		// Disabling the component stops Unity from calling its per-frame updates; the descriptor
		// only answers queries.
		enabled = false;
	}
	
	public float GetCurrentGridSizeRatio() {
		float fCurrentGridSizeRatio = 1.0f;
		switch (m_eType) {
			case GridType.TYPE_BIG : fCurrentGridSizeRatio = 1.0f; break;
			case GridType.TYPE_MEDIUM : fCurrentGridSizeRatio = 0.9f; break;
			case GridType.TYPE_SMALL : fCurrentGridSizeRatio = 0.8f; break;
		}
		return fCurrentGridSizeRatio;
	}
	
	/// <summary>
	/// Row-major index: with 10 columns, cell (3,2) gives 2*10+3 = 23. Cells outside the grid give
	/// -1.
	/// </summary>
	public int CellToVectorIndex(Vector3 vCell) {
		int iVectorIndex = -1;
		if(vCell.x >= 0 && vCell.x < m_iColumnsCount && vCell.y >= 0 && vCell.y < m_iRowsCount)
		    iVectorIndex = (int)(m_iColumnsCount*vCell.y + vCell.x);
		return iVectorIndex;
	}

	/// <summary>
	/// Inverse of CellToVectorIndex: 23 gives (3,2,0), and an out-of-range index gives (-1,-1,0).
	/// </summary>
	public Vector3 VectorIndexToCell(int iCellVectorIndex) {
		Vector3 vCell = new Vector3(-1,-1);
		if(iCellVectorIndex >= 0 && iCellVectorIndex < CellsCount) {
			vCell.x = iCellVectorIndex % m_iColumnsCount;
			vCell.y = iCellVectorIndex / m_iColumnsCount;
		}
		return vCell;
	}

	/// <summary>
	/// Reads the top wall of the cell below; the last row and any cell outside the grid report a
	/// wall.
	/// </summary>
	public bool HasBottomWall(int i_row, int i_col) {
		bool hasWall = true;
		if(i_row >= 0 && i_row < m_iRowsCount-1 && i_col >= 0 && i_col < m_iColumnsCount) {
			CM_WorldTile curTile = m_vWorldTiles[CellToVectorIndex(new Vector3(i_col,i_row+1,0)) ] as CM_WorldTile;
			hasWall = curTile.HasTopWall;
		}
		return hasWall;
	}

	/// <summary>
	/// Reads the left wall of the cell to the right; the last column and outside cells report a
	/// wall.
	/// </summary>
	public bool HasRightWall(int i_row, int i_col) {
		bool hasWall = true;
		if(i_row >= 0 && i_row < m_iRowsCount && i_col >= 0 && i_col < m_iColumnsCount -1) {
			CM_WorldTile curTile = m_vWorldTiles[CellToVectorIndex(new Vector3(i_col+1,i_row,0)) ] as CM_WorldTile;
			hasWall = curTile.HasLeftWall;
		}
		return hasWall;
	}

	/// <summary>
	/// Row 0 and outside cells report a wall without reading a tile.
	/// </summary>
	public bool HasTopWall(int i_row, int i_col) {
		bool hasWall = true;
		if(i_row > 0 && i_row < m_iRowsCount && i_col >= 0 && i_col < m_iColumnsCount) {
			CM_WorldTile curTile = m_vWorldTiles[CellToVectorIndex(new Vector3(i_col,i_row,0)) ] as CM_WorldTile;
			hasWall = curTile.HasTopWall;
		}
		return hasWall;
	}

	/// <summary>
	/// Column 0 and outside cells report a wall without reading a tile.
	/// </summary>
	public bool HasLeftWall(int i_row, int i_col) {
		bool hasWall = true;
		if(i_row >= 0 && i_row < m_iRowsCount && i_col > 0 && i_col < m_iColumnsCount) {
			CM_WorldTile curTile = m_vWorldTiles[CellToVectorIndex(new Vector3(i_col,i_row,0)) ] as CM_WorldTile;
			hasWall = curTile.HasLeftWall;
		}
		return hasWall;
	}
	
	/// <summary>
	/// Checks the column to the right for walls that crowd this cell: that column's left walls at
	/// rows row-1, row and row+1, plus the top and bottom walls of the neighbouring cell. Beside
	/// the last column every check is out of range, so it reports a wall.
	/// </summary>
	public bool HasWallOnTheRight(int i_row, int i_col) {
		return(HasLeftWall(i_row-1, i_col+1)
				|| HasTopWall(i_row, i_col+1)
				|| HasLeftWall(i_row, i_col+1)
				|| HasBottomWall(i_row, i_col+1)
				|| HasLeftWall(i_row+1, i_col+1));
	}
	
	/// <summary>
	/// The same check, mirrored to the column on the left.
	/// </summary>
	public bool HasWallOnTheLeft(int i_row, int i_col) {
		return(HasRightWall(i_row-1, i_col-1)
				|| HasTopWall(i_row, i_col-1)
				|| HasRightWall(i_row, i_col-1)
				|| HasBottomWall(i_row, i_col-1)
				|| HasRightWall(i_row+1, i_col-1));
	}
	
	/// <summary>
	/// Starts from the whole cell in cell-local coordinates and trims m_fCellBorder from each
	/// walled side. With 2x2 cells, a border of 0.6 and walls only on top and left, the result is x
	/// = 0.6, y = -0.6, width = 1.4 and height = 1.4.
	/// </summary>
	public Rect GetAvaiableArea(int i_row, int i_col) {
		Rect area= new Rect(0,0,m_vCellSize.x, m_vCellSize.y);
		if(HasTopWall(i_row, i_col)) {
			area.y = -m_fCellBorder;
			area.height -= m_fCellBorder;
		}
		if(HasBottomWall(i_row, i_col)) {
			area.height -= m_fCellBorder;
		}
		if(HasWallOnTheLeft(i_row, i_col)) {
			area.x += m_fCellBorder;
			area.width -= m_fCellBorder;
		}
		if(HasWallOnTheRight(i_row, i_col)) {
			area.width -= m_fCellBorder;
		}
		return area;
	}

	public Vector3 FromWorldToGridPosition(Vector3 vWorldPos) { return vWorldPos - GridWorldPosition; }

	public Vector3 FromGridToWorldPosition(Vector3 vGridPos) { return GridWorldPosition + vGridPos; }

	/// <summary>
	/// Top-left corner of a cell: with 2x2 cells, cell (3,2) gives (6,-4,0). The cell's z is
	/// dropped.
	/// </summary>
	public Vector3 GetCellGridPosition(Vector3 vCell) {
		vCell.y = -vCell.y;
		return new Vector3(vCell.x * m_vCellSize.x, vCell.y * m_vCellSize.y, 0);
	}

	public Vector3 GetCellWorldPosition(Vector3 vCell) { return FromGridToWorldPosition(GetCellGridPosition(vCell)); }

	/// <summary>
	/// Adds half a cell right and down, so cell (3,2) gives (7,-5,0).
	/// </summary>
	public Vector3 GetCellCenterGridPosition(Vector3 vCell) {
		Vector3 vCellGridPos = GetCellGridPosition(vCell);
		Vector3 vCenterOffset = new Vector3(m_vCellSize.x*0.5f, -m_vCellSize.y*0.5f, vCellGridPos.z);
		return vCellGridPos + vCenterOffset;
	}

	public Vector3 GetCellCenterWorldPosition(Vector3 vCell) { return FromGridToWorldPosition(GetCellCenterGridPosition(vCell)); }

	public Vector3 GetCellCenterWorldPositionFromWorldPosition(Vector3 vWorldPos) { return GetCellCenterWorldPosition(GetCellFromWorldPosition(vWorldPos)); }

	public Vector3 GetCellFromWorldPosition(Vector3 vWorldPos) { return GetCellFromGridPosition(FromWorldToGridPosition(vWorldPos)); }

	/// <summary>
	/// Flooring maps any point inside a cell back to that cell, e.g. grid (7,-5) gives cell (3,2);
	/// points left of or above the grid give negative cells.
	/// </summary>
	public Vector3 GetCellFromGridPosition(Vector3 vGridPos) {
		// Devo poter indicizzare un vettore e quindi anche su z non voglio valori diversi
		return new Vector3(0,0,0){ x = Mathf.FloorToInt(vGridPos.x / m_vCellSize.x), y = Mathf.FloorToInt(-vGridPos.y / m_vCellSize.y)};
	}
	
	/// <summary>
	/// Walks from vFromCell toward vToCell one unit step at a time, checking the wall on the travel
	/// side of each cell and stopping at the first wall or on reaching vToCell, which is not
	/// checked itself. For example, from (2,1) to (2,4) it checks cells (2,1), (2,2) and (2,3).
	/// </summary>
	public bool IsThereAWallBetweenCells(Vector3 vFromCell, Vector3 vToCell) {
		bool hasWall = false;
		// La normalizzazione è atta per avere un'approssimazione della direzione solamente 
		Vector3 vCurDir = (vToCell-vFromCell).normalized;
		CM_Utils.DirectionLabels eDirection = CM_Utils.GetDirectionLabelFromVector(vCurDir);
		if(eDirection != CM_Utils.DirectionLabels.DIR_NONE) {
			Vector3 vCurCell = vFromCell;
			do {
				if(eDirection == CM_Utils.DirectionLabels.DIR_SOUTH) {
					hasWall = HasTopWall((int)vCurCell.y, (int)vCurCell.x);
				} else if(eDirection == CM_Utils.DirectionLabels.DIR_NORTH) {
					hasWall = HasBottomWall((int)vCurCell.y, (int)vCurCell.x);
				} else if(eDirection == CM_Utils.DirectionLabels.DIR_EAST) {
					hasWall = HasRightWall((int)vCurCell.y, (int)vCurCell.x);
				} else if(eDirection == CM_Utils.DirectionLabels.DIR_WEST) {
					hasWall = HasLeftWall((int)vCurCell.y, (int)vCurCell.x);
				} else if(UnityEngine.Debug.isDebugBuild) {
					UnityEngine.Debug.LogWarning("CM_WorldDescriptor.IsThereAWallBetweenCells: direzione non consentita!");
				}
				vCurCell+=vCurDir;
			} while(vCurCell != vToCell && !hasWall);
		}	
		return hasWall;
	}
	
	private GridType m_eType;
	/// <summary>
	/// Tiles indexed by CellToVectorIndex, filled in Awake.
	/// </summary>
	private ArrayList m_vWorldTiles;
	private Vector2 m_vGridSize;
	private float m_fGridDiagonal;
}

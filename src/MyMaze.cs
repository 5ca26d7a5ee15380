/*
 * Builds one maze section on a grid of cell objects and runs its game logic. Generate stores the
 * layout parameters and starts the DoGenerate coroutine. DoGenerate carves a random maze by
 * depth-first backtracking, measures the start-to-end route with getSetRightPathAndSteps and, if
 * that route is too long, rebuilds on the next frame. An accepted maze gets its entry and exit
 * opened, its wall renderers set, and pooled enemies and a power-up placed off the route. In each
 * cell's walls array, true means an opening, indexed by Direction. init must run before Generate,
 * because it allocates the arrays and pooled objects every later method uses.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MyMaze : MonoBehaviour
{
	/// <summary>
	/// World size of one cell. The realWorldPosition math in DoGenerate uses this constant
	/// directly, so it ignores cellSizeX and cellSizeZ.
	/// </summary>
	private const int MAZECELLDEFAULTSIZE = 6;
	private const float PLAYERFIXY = 0f;

	public bool 			DEBUGMODE;

	public GameObject 		correctPathPrefab;
	public GameObject 		cellPrefab;
	public GameObject 		enemyPrefab;
	public GameObject 		pUpPrefab;
	public GameObject 		letterPrefab;

	/// <summary>
	/// Cell spacing of 6 matches the wall offsets of 3 used below; change them together.
	/// </summary>
	private float 			cellSizeX 			= MAZECELLDEFAULTSIZE;
	private float 			cellSizeZ 			= MAZECELLDEFAULTSIZE;

	/// <summary>
	/// Cell GameObjects indexed [x, y]. They are created once and reused by every later generation
	/// attempt.
	/// </summary>
	private GameObject[ , ] maze;

	private int 			mazeSizeX;
	private int 			mazeSizeZ;
	private int 			totalCells;
	private int 			visitedCells;
	private int 			doorXStart;
	private int 			doorXEnd;

	public int 				mazeNumber;

	private bool 			mazeIsOk;
	private float 			mazeStartCreationTime;
	/// <summary>
	/// Counts layouts rejected for a too-long route; it is only ever incremented, never reset.
	/// </summary>
	private int 			mazeCreationTriesBeforeItWasCool;

	/// <summary>
	/// The aCell components of maze, with the same indexing. X grows east, and Y grows south,
	/// toward negative world z.
	/// </summary>
	public  aCell[ , ] 		cellArray; 

	private int 			enemies;
	/// <summary>
	/// Three pooled enemies reused by each generation; DoGenerate places at most two of them.
	/// </summary>
	GameObject[]			enemiesArray;

	private int 			pUps;
	private GameObject 		pUpObject;

	private List<GameObject> destroyedWalls; 
	/// <summary>
	/// Longest accepted route, counted in moves from the start cell to the end cell as returned by
	/// getSetRightPathAndSteps.
	/// </summary>
	private int 			maxStepsToFinish	= 25;

	/// <summary>
	/// Backtracking stack for carving; index 0 is the top.
	/// </summary>
	private List<aCell> 	cellStack;

	private MazeManager 	mm;

	/// <summary>
	/// Off-screen parking spot for the pooled enemies and power-up; PlayerTriggerScript parks hit
	/// objects at the same coordinates.
	/// </summary>
	private Vector3 		poolPosition 		= new Vector3(777, 777, 777);


	/// <summary>
	/// Must be called before Generate. It tags the object, creates the three enemies and the
	/// power-up at the parking spot, and sizes both grids. The sizes later passed to Generate must
	/// not exceed these.
	/// </summary>
	public void init( int sizeX, int sizeZ )
	{
		gameObject.tag = "maze";

		enemiesArray = new GameObject[3];
		enemiesArray[0] = Instantiate( enemyPrefab, poolPosition, Quaternion.identity ) as GameObject;
		enemiesArray[1] = Instantiate( enemyPrefab, poolPosition, Quaternion.identity ) as GameObject;
		enemiesArray[2] = Instantiate( enemyPrefab, poolPosition, Quaternion.identity ) as GameObject;

		pUpObject = Instantiate( pUpPrefab, poolPosition, Quaternion.identity ) as GameObject;

		maze 			= new GameObject[ sizeX, sizeZ ];

		cellArray 		= new aCell[ sizeX, sizeZ ];

		destroyedWalls 	= new List<GameObject>();

		cellStack 		= new List<aCell>();
	}

	/// <summary>
	/// Only records the parameters and starts the coroutine, so the maze is not ready when this
	/// returns. start and end are the door columns on the first and last rows.
	/// </summary>
	public void Generate( int sizeX, int sizeZ, int start, int end, int mNumber, MazeManager mazeManager )
	{
		mm 				= mazeManager;
		mazeSizeX 		= sizeX;
		mazeSizeZ 		= sizeZ;
		mazeNumber 		= mNumber;
		doorXStart 		= start;
		doorXEnd 		= end;

		mazeIsOk 		= false;

		mazeStartCreationTime = Time.realtimeSinceStartup;

		StartCoroutine( "DoGenerate" );
	}

	// **************************************************
	private IEnumerator DoGenerate()
	{
		if( DEBUGMODE ) 
		{
			Debug.Log( "TENTATIVO " + mazeCreationTriesBeforeItWasCool + " per MAZE " + mazeNumber );
		}

		while( !mazeIsOk )
		{
			// Creates missing cell objects or resets existing ones, so retries reuse the same
			// GameObjects.
			for( int y = 0; y < mazeSizeZ; y++ )
			{
				for( int x = 0; x < mazeSizeX; x++ )
				{
					Vector3 cellPos = transform.position + new Vector3( x * cellSizeX, 0, -y * cellSizeZ );

					if ( maze[ x, y ] == null ) 
					{
						GameObject gCell = Instantiate( cellPrefab, cellPos, Quaternion.identity ) as GameObject;
						maze[ x, y ] = gCell;
						gCell.name = "x:" + x + " - y:" + y;
					}

					maze[ x, y ].transform.parent = transform;

					if ( cellArray[ x, y ] == null ) 
					{
						cellArray[ x, y ] 		= maze[ x, y ].GetComponent< aCell >();
					}
					else
					{
						cellArray[ x, y ].reset();
					}

					cellArray[ x, y ].X = x;
					cellArray[ x, y ].Y = y;

					// For mazeNumber 2, mazeSizeZ 5 and Y 3, z = -60 - 18 = -78, so successive
					// maze sections stack toward negative z.
					float realWorldZ = mazeNumber * mazeSizeZ * MAZECELLDEFAULTSIZE * -1;
					realWorldZ -= cellArray[ x, y ].Y * MAZECELLDEFAULTSIZE;

					cellArray[ x, y ].realWorldPosition = new Vector3( maze[ x, y ].transform.position.x, 0, realWorldZ );
				}
			}

			cellStack.Clear();

			totalCells 				= mazeSizeX * mazeSizeZ;
			aCell currentCell 		= cellArray[ 0, 0 ];
			visitedCells 			= 1;

			// A neighbor with no openings has not been reached yet; opening the shared wall on
			// both sides links it. Every cell is joined exactly once, so the result is a tree with
			// a single route between any two cells.
			while( visitedCells < totalCells )
			{
				List<aCell> neighbors = GetUnvisitedNeighbors( currentCell );
		
				if( neighbors.Count > 0 ) 
				{
					aCell neighbor = neighbors[ Random.Range( 0, neighbors.Count ) ];
					Direction c_dir = GetDirectionToNeighbor( currentCell, neighbor );
					currentCell.walls[ (int)c_dir ] = true;
					Direction n_dir = GetDirectionToNeighbor( neighbor, currentCell );
					neighbor.walls[ (int)n_dir ] = true;
			
					cellStack.Insert( 0, currentCell );

					currentCell 	= neighbor;
					visitedCells 	+= 1;

				}
				else
				{ 
					// Dead end: step back to the cell on top of the stack.
					currentCell 	= cellStack[ 0 ];
			
					cellStack.RemoveAt( 0 );
				}
			} 

			int totSteps = getSetRightPathAndSteps();

			// A too-long route rejects the layout. Yielding one frame before rebuilding spreads
			// the retries over frames.
			if( totSteps > maxStepsToFinish ) 
			{
				if( DEBUGMODE ) 
				{
					Debug.Log( "Maze " + mazeNumber + "SBAGLIATO. RIPARTO" );
				}

				mazeCreationTriesBeforeItWasCool++;
				mazeIsOk = false;

				yield return null;
			}
			else
			{
				if( DEBUGMODE ) 
				{
					Debug.Log( "Maze " + mazeNumber + "CORRETTO" );
				}

				if( DEBUGMODE ) 
				{
					Debug.Log( "MAZE " + mazeNumber + " CREATO IN: " + ( Time.realtimeSinceStartup - mazeStartCreationTime ) + "DOPO " + mazeCreationTriesBeforeItWasCool + " TENTATIVI" );
				}

				mazeIsOk = true;

				// Opens the entry from the maze above and the exit to the next one below. The
				// first maze keeps its top closed.
				if( mazeNumber > 0 ) 
				{
					getStartCell().walls[ 0 ] = true;
				}

				getEndCell().walls[ 2 ] = true;

				for( int y = 0; y < mazeSizeZ; y++ )
				{
					for( int x = 0; x < mazeSizeX; x++ )
					{
						// An opening hides the wall. Each wall's position is also restored,
						// because explode and its physics may have moved it.
						Transform wall;

						/*
						 * N
						 */
						wall = maze[ x, y ].transform.FindChild( "North" );
						if( cellArray[ x, y ].walls[ 0 ] ) 
						{
							wall.gameObject.renderer.enabled = false;
						}
						else
						{
							wall.gameObject.renderer.enabled = true;
						}
						wall.transform.localPosition = new Vector3( 0f, 1.5f, 3f );

						/*
						 * S
						 */						
						wall = maze[ x, y ].transform.FindChild( "South" );
						if( cellArray[ x, y ].walls[ 2 ] ) 
						{
							wall.gameObject.renderer.enabled = false;
						}
						else
						{
							wall.gameObject.renderer.enabled = true;
						}
						wall.transform.localPosition = new Vector3( 0f, 1.5f, -3f );

						/*
						 * W
						 */	
						wall = maze[ x, y ].transform.FindChild( "West" );
						if( cellArray[ x, y ].walls[ 3 ] ) 
						{
							wall.gameObject.renderer.enabled = false;
						}
						else
						{
							wall.gameObject.renderer.enabled = true;
						}
						wall.transform.localPosition = new Vector3( -3f, 1.5f, 0f );

						/*
						 * E
						 */	
						wall = maze[ x, y ].transform.FindChild( "East" );
						if( cellArray[ x, y ].walls[ 1 ] ) 
						{
							wall.gameObject.renderer.enabled = false;
						}	
						else
						{
							wall.gameObject.renderer.enabled = true;
						}
						wall.transform.localPosition = new Vector3( 3f, 1.5f, 0f );

						// Neighboring cells each own a copy of their shared wall. Odd columns hide
						// their copy when both sides are closed, so the even-indexed neighbor
						// draws it once.
						if( x % 2 == 1 )
						{
							if( !cellArray[ x - 1, y ].walls[ 1 ] && !cellArray[ x, y ].walls[ 3 ] )
							{
								maze[ x, y ].transform.FindChild( "West" ).renderer.enabled = false;
							}

							if( x + 1 < mazeSizeX && !cellArray[ x + 1, y ].walls[ 3 ] && !cellArray[ x, y ].walls[ 1 ] )
							{
									maze[ x, y ].transform.FindChild( "East" ).renderer.enabled = false;
							}
						}

						// The same rule applies to rows. On the last row, an odd row hides its
						// south wall without checking anything.
						if( y % 2 == 1 )
						{
							if( y + 1 < mazeSizeZ )
							{
								if( !cellArray[ x, y + 1 ].walls[ 0 ] && !cellArray[ x, y ].walls[ 2 ] )
								{
									maze[ x, y ].transform.FindChild( "South" ).renderer.enabled = false;
								}
							}
							else
							{
								maze[ x, y ].transform.FindChild( "South" ).renderer.enabled = false;
							}

							// y is odd here, so y - 1 is always inside the grid.
							if( !cellArray[ x, y - 1 ].walls[ 2 ] && !cellArray[ x, y ].walls[ 0 ] )
							{
								maze[ x, y ].transform.FindChild( "North" ).renderer.enabled = false;
							}
						}
					}
				}

				// Clears the counts and parks the pooled objects before choosing new placements.
				enemies 			= 0;
				pUps 				= 0;

				if( pUpObject != null ) pUpObject.transform.position = poolPosition;

				foreach( GameObject _e in enemiesArray )
				{
					if( _e != null ) _e.transform.position = poolPosition;
				}

				// Difficulty by maze index. Maze 1 gets nothing. Mazes 2–7 get an enemy with about
				// a 35% chance and a power-up with about 60%; mazes 8–14 about 75% and 80%. Mazes
				// 15–20 get 0 to 2 enemies and one power-up. Later mazes get 1 or 2 enemies and
				// one power-up. Maze 0 matches no branch and stays empty.
				if( mazeNumber > 0 && mazeNumber <= 1 ) 
				{
					enemies 		= 0;
					pUps 			= 0;
				}
				else if( mazeNumber > 1 && mazeNumber <= 7 )
				{
					enemies 	= ( Random.Range( 0f, 1f ) > 0.65f ) ? 1 : 0;
					pUps 		= ( Random.Range( 0f, 1f ) > 0.4f ) ? 1 : 0;
				}
				else if( mazeNumber > 7 && mazeNumber <= 14 )
				{
					enemies 	= ( Random.Range( 0f, 1f ) > 0.25f ) ? 1 : 0;
					pUps 		= ( Random.Range( 0f, 1f ) > 0.2f ) ? 1 : 0;
				}
				else if( mazeNumber > 14 && mazeNumber <= 20 )
				{
					enemies 	= Random.Range( 0, 3 );
					pUps 		= 1;
				}
				else if( mazeNumber > 20 )
				{
					enemies 	= Random.Range( 1, 3 );
					pUps 		= 1;
				}

				/*
				 * PowerUp
				 */
				if( pUps > 0 )
				{
					int pUpX;
					int pUpZ;

					do
					{
						// Re-rolls until the chosen cell is off the route.
						pUpX = Random.Range( 0, mazeSizeX );
						pUpZ = Random.Range( 0, mazeSizeZ );
					}
					while( cellArray[ pUpX, pUpZ ].isRightWay );

					cellArray[ pUpX, pUpZ ].hasPowerUp = true;

					pUpObject.transform.position = cellArray[ pUpX, pUpZ ].realWorldPosition;
					pUps--;
				}


				/*
				 * Nemici
				 */
				while( enemies > 0 )
				{
					// Each rejected roll simply re-rolls. enemies counts down, so two enemies use
					// slot 1 and then slot 0.
					int enemyX = Random.Range( 0, mazeSizeX );
					int enemyZ = Random.Range( 0, mazeSizeZ );

					if( cellArray[ enemyX, enemyZ ].hasPowerUp ) continue;
					if( cellArray[ enemyX, enemyZ ].hasEnemy ) continue;
					if( cellArray[ enemyX, enemyZ ].isRightWay ) continue;

					enemiesArray[enemies - 1].transform.position = cellArray[ enemyX, enemyZ ].realWorldPosition;
					cellArray[ enemyX, enemyZ ].hasEnemy = true;
					enemies--;
				}
			}
		}
	}
	// **************************************************
	private int getSetRightPathAndSteps()
	{
		// Depth-first walk from start to end over openings, choosing at random among unvisited
		// neighbors. Entered cells are marked on the route and cells left at a dead end are
		// unmarked, so afterwards isRightWay holds only the single route. Returns the stack size
		// on arrival, which is the number of moves: a start directly above the end gives 1.
		List<aCell> cameFrom = new List<aCell>();

		aCell current = getStartCell();
		current.isRightWay = true;

		// The loop stops before it marks the end cell, so the end cell is marked here.
		getEndCell().isRightWay = true;

		while( current != getEndCell() )
		{
			current.isVisited = true;

	        List<aCell> nearCells = new List<aCell>();

	        if( current.walls[ 3 ] ) 
	        {
				aCell west = cellArray[ current.X - 1 , current.Y ];
				if( !west.isVisited ) nearCells.Add( west );
			}

			// The start's north opening and the end's south opening lead out of the grid to the
			// adjacent maze, so they are never followed.
			if( current.walls[ 0 ] && current != getStartCell() ) 
	        {
				aCell north = cellArray[ current.X, current.Y	- 1 ];
				if( !north.isVisited ) nearCells.Add( north );
			}

	        if( current.walls[ 1 ] ) 
	        {
				aCell east = cellArray[ current.X + 1, current.Y ];
				if( !east.isVisited ) nearCells.Add( east );
			}

			if( current.walls[ 2 ] && current != getEndCell() ) 
	        {
				aCell south = cellArray[ current.X, current.Y + 1 ];
				if( !south.isVisited ) nearCells.Add( south );
			}

	        if( nearCells.Count > 0 ) 
	        {
	            aCell next = nearCells[ Random.Range( 0, nearCells.Count ) ];

	            cameFrom.Insert( 0, current );
				current.isRightWay = true;

				current 		= next;
	        }
	        else
	        { 
	            current.isRightWay = false;

	            current 		= cameFrom[ 0 ];
		            
	            cameFrom.RemoveAt( 0 );
	        }
		} 

		return ( cameFrom.Count );
	}

	// **************************************************
	public List<aCell> getRightWayCellStackFromCellToCell( aCell startCell, aCell endCell )
	{
		// Same walk between any two cells, but without touching isRightWay. It clears isVisited
		// first so it can run repeatedly. The stack is then reversed and endCell appended, giving
		// the cells in order from startCell through endCell.
		foreach( aCell _cell in cellArray )
		{
			_cell.isVisited = false;
		}

		List<aCell> cameFrom = new List<aCell>();

		aCell current = startCell;

		while( current != endCell )
		{
			current.isVisited = true;

	        List<aCell> nearCells = new List<aCell>();

	        if( current.walls[ 3 ] ) 
	        {
				aCell west = cellArray[ current.X - 1 , current.Y ];
				if( !west.isVisited ) nearCells.Add( west );
			}

			// These exclusions test the maze's own start and end cells, not the startCell and
			// endCell passed in.
			if( current.walls[ 0 ] && current != getStartCell() ) 
	        {
				aCell north = cellArray[ current.X, current.Y	- 1 ];
				if( !north.isVisited ) nearCells.Add( north );
			}

	        if( current.walls[ 1 ] ) 
	        {
				aCell east = cellArray[ current.X + 1, current.Y ];
				if( !east.isVisited ) nearCells.Add( east );
			}

			if( current.walls[ 2 ] && current != getEndCell() ) 
	        {
				aCell south = cellArray[ current.X, current.Y + 1 ];
				if( !south.isVisited ) nearCells.Add( south );
			}

	        if( nearCells.Count > 0 ) 
	        {
	            aCell next = nearCells[ Random.Range( 0, nearCells.Count ) ];

	            cameFrom.Insert( 0, current );

				current 		= next;
	        }
	        else
	        { 
	            current 		= cameFrom[ 0 ];
		            
	            cameFrom.RemoveAt( 0 );
	        }
		} 

		cameFrom.Reverse();
		cameFrom.Add( endCell );

		return cameFrom;
	}
	// **************************************************
	public List<aCell> getRightWayCellStackFromStartToPosition( int endX, int endY )
	{
		aCell lastRightEndX = new aCell();

		// Takes the first route cell in row endY, scanning from x 0. If the row has none, the loop
		// leaves the row's last cell.
		for( int tx = 0; tx < mazeSizeX; tx++ )
		{
			lastRightEndX = cellArray[ tx, endY ];
			if( lastRightEndX.isRightWay ) break;

		}

		return getRightWayCellStackFromCellToCell( getStartCell(), lastRightEndX );
	}

	// **************************************************
	public List<aCell> getRightWayCellStackFromStartToEnd()
	{
		return getRightWayCellStackFromCellToCell( getStartCell(), getEndCell() );
	}

	// **************************************************
	public List<aCell> getRightWayCellStackFromPositionToEnd( int startX, int startY )
	{
		return getRightWayCellStackFromCellToCell( cellArray[ startX, startY ], getEndCell() );
	}

	// **************************************************
	public void explode( Vector3 playerPos )
	{
		// Each wall child has a 20% chance to get its collider enabled and join destroyedWalls to
		// be thrown by the blast; every other child is hidden at once.
		float startTime = Time.realtimeSinceStartup;
		destroyedWalls.Clear();

		for( int y = 0; y < mazeSizeZ; y++ )
		{
			for( int x = 0; x < mazeSizeX; x++ )
			{
				for( int t = 0; t < maze[ x, y ].transform.childCount; t++ )
				{
					GameObject child = maze[ x, y ].transform.GetChild( t ).gameObject;

					if( Random.Range( 0f, 1f ) >= 0.8f )
					{
						child.collider.enabled = true;
						destroyedWalls.Add( child );
					}
					else
					{
						child.renderer.enabled = false;
					}
				}
			}
		}
		// setInactiveWalls parks the thrown walls after 1.4 seconds; the next DoGenerate restores
		// their positions.
		Invoke( "setInactiveWalls", 1.4f );
		float explosiveRadius 		= 100f; 
		float explosiveForce 		= 400f;

		// The blast centre is 10 units above the player. Only colliders tagged maze that have a
		// rigidbody within 100 units are pushed, with an upward modifier of 3.
		Vector3 explosionPos 		= new Vector3( playerPos.x, playerPos.y + 10f, playerPos.z );

		Collider[] colliders 		= Physics.OverlapSphere( explosionPos, explosiveRadius );

		foreach( Collider hit in colliders )
		{
			if( hit && hit.rigidbody && hit.tag == "maze" ) 
			{
				hit.rigidbody.AddExplosionForce( explosiveForce, explosionPos, explosiveRadius, 3.0f );
			}
		}

		foreach( GameObject _e in enemiesArray )
		{
			if( _e != null ) _e.transform.position = poolPosition;
		}

		if( pUpObject != null ) pUpObject.transform.position = poolPosition;

		if( DEBUGMODE ) 
		{
			Debug.Log( "EXPLOSION PROCESSING TIME: " + ( Time.realtimeSinceStartup - startTime ) );
		}
	}

	// **************************************************
	void setInactiveWalls()
	{
		// Hides and stops each thrown wall and clears its rotation. Its position is put back by
		// the next DoGenerate.
		foreach( GameObject _w in destroyedWalls )
		{
			_w.renderer.enabled = false;
			_w.collider.enabled = false;

			_w.rigidbody.Sleep();

			_w.rigidbody.velocity 			= Vector3.zero;
			_w.rigidbody.angularVelocity 	= Vector3.zero;
			_w.transform.localRotation 		= Quaternion.identity;
		}
	}

	// **************************************************
	public int TotalCells
	{
		get { return totalCells; }
	}

	public int VisitedCells
	{
		get { return visitedCells; }
	}

	public int MazeWidth
	{
		get{ return mazeSizeX; }
		// Changes only the stored size; the arrays allocated in init keep their dimensions.
		set{ mazeSizeX = value; }
	}

	public int MazeHeight
	{
		get{ return mazeSizeZ; }
		set{ mazeSizeZ = value; }
	}

	// **************************************************
	public enum Direction
	{
		/// <summary>
		/// Values 0–3 index aCell.walls.
		/// </summary>
		None = -1,
		North,
		East,
		South,
		West,
	};
	
	public aCell GetCell(int x, int y)
	{
		if(maze == null)
			return null;

		// Returns null outside the grid as well as before init.
		if( x < 0 || x >= mazeSizeX || y < 0 || y >= mazeSizeZ)
			return null;
		
		return maze[ x, y ].GetComponent< aCell >();
	}

	// **************************************************
	public aCell GetNeighbor( aCell cell, Direction dir )
	{
		if( !cell ) 		return null;

		int x 	= cell.X;
		int y 	= cell.Y;

		// North is y - 1 because rows advance toward negative world z.
		if( dir == Direction.North ) 	y--;
		if( dir == Direction.East )		x++;
		if( dir == Direction.South )	y++;
		if( dir == Direction.West )		x--;
	
		if( x >= 0 && x < mazeSizeX && y >= 0 && y < mazeSizeZ ) 
			return GetCell( x, y );
	
		return null;
	}

	// **************************************************
	public List<aCell> GetUnvisitedNeighbors( aCell cell )
	{
		List<aCell> unvisitedNeighbors = new List<aCell>();
	
		if( !cell ) 		return unvisitedNeighbors;
		
		for( int i = 0; i < 4; i++ ) 
		{
			aCell n = GetNeighbor( cell, (Direction)i );
			// During carving, unvisited means the cell has no opening on any side.
			if( n != null && AllWallsIntact( n )) unvisitedNeighbors.Add( n );
		}
		
		return unvisitedNeighbors;
	}
	
	// **************************************************
	public Direction GetDirectionToNeighbor( aCell cell, aCell neighbor )
	{
		if( !cell || !neighbor ) 										return Direction.None;
		if( GetNeighbor( cell, Direction.North ) == neighbor ) 			return Direction.North;
		if( GetNeighbor( cell, Direction.East ) == neighbor ) 			return Direction.East;
		if( GetNeighbor( cell, Direction.South ) == neighbor ) 			return Direction.South;
		if( GetNeighbor( cell, Direction.West ) == neighbor ) 			return Direction.West;

		return Direction.None;
	}
	
	// **************************************************
	public bool AllWallsIntact( aCell cell )
	{
		if( !cell ) 
			return true;
		
		// A true entry means open, so any true entry means the cell has already been carved into.
		foreach( bool isOpen in cell.walls ) 	
		{
			if( isOpen ) 
				return false;
		}
		
		return true;
	}

	public aCell getStartCell()
	{
		// The start door sits on row 0 at column doorXStart.
		return maze[ doorXStart, 0 ].GetComponent< aCell >();
	}

	public aCell getEndCell()
	{
		// The end door sits on the last row at column doorXEnd.
		return maze[ doorXEnd, mazeSizeZ - 1 ].GetComponent< aCell >();
	}

	public aCell getSpawnCellAfterExplode( int playerCurrentYinMaze )
	{
		// Returns the first route cell in the player's row. If the row has none, it returns the
		// last cell of that row.
		aCell spawnCell = getStartCell();

		for( int r = 0; r < mazeSizeX; r++ )
		{
			spawnCell = cellArray[ r, playerCurrentYinMaze ];
			if( spawnCell.isRightWay ) break;
		}

		return spawnCell;
	}
}

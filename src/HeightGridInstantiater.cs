using UnityEngine;
using System;
using System.Collections.Generic;

using Random = UnityEngine.Random;

using UI = UnityEngine.UI;

public class HeightGridInstantiater : MonoBehaviour
{
	[Serializable]
	public struct BackFaceCullingAdjustParam
	{
		public RangeF					distanceRangeYards;
		public RangeF					angleRangeDegree;
	}//public struct BackFaceCullingAdjustParam

	public struct CullingDebug
	{
		public UnityEngine.Vector3		pos;
		public float					deg;
	}//public struct CullingDebug

	private VertexGroundRaycastResult[]		verticesGroundRaycastResult;

	public int NumRows { get { return numRows; } }
	public float Size { get { return size; } set { size = value; } }
	public float BackFaceCullingAngleDegree { get { return backFaceCullingAngleDegree; } }
	public BackFaceCullingAdjustParam BackFaceCullingAdjustParam_ { get { return backFaceCullingAdjustParam; } }
	public float HeightSlopeRatioDivisor { get { return 0f; } }
	public float Color1DankaiHeightDifferenceYards { get { return color1DankaiHeightDifferenceYards; } }

	[SerializeField] int			numRows = 5;
	float							size = Utility.YARD_TO_METER;//1 yard = 0.9144 metre
	[SerializeField] UnityEngine.GameObject			prefabGrid;
	[SerializeField] PutterGridManager				putterGridManager;
	[SerializeField] bool							generationType_trueGrid_falseArrow;
	GameObject[]					copies;
	public List<CullingDebug>		cullingDebugList = new List<CullingDebug>();
	public UnityEngine.Color AverageColor { get { return averageColor; } }
	public UnityEngine.Color HighColor { get { return highColor; } }
	public UnityEngine.Color LowColor { get { return lowColor; } }
	public UnityEngine.Color LittleHighColor { get { return littleHighColor; } }
	public UnityEngine.Color LittleLowColor { get { return littleLowColor; } }
	[SerializeField] UnityEngine.Color				highColor = new UnityEngine.Color(100.0f/255.0f, 0.0f/255.0f, 0.0f/255.0f);
	[SerializeField] UnityEngine.Color				littleHighColor = new UnityEngine.Color(255.0f/255.0f, 0.0f/255.0f, 100.0f/255.0f);
	[SerializeField] UnityEngine.Color				averageColor = new UnityEngine.Color(255.0f/255.0f, 255.0f/255.0f, 255.0f/255.0f);
	[SerializeField] UnityEngine.Color				littleLowColor = new UnityEngine.Color(255.0f/255.0f, 100.0f/255.0f, 180.0f/255.0f);
	[SerializeField] UnityEngine.Color				lowColor = new UnityEngine.Color(210.0f/255.0f, 0.0f/255.0f, 0.0f/255.0f);
	float							averageVerticesHeight;
	private List<Vector3>			drawGizmoContactPoints = new List<Vector3>();
	[SerializeField] UnityEngine.GameObject			arrowPrefab;
	[SerializeField] float			backFaceCullingAngleDegree;
	[SerializeField] BackFaceCullingAdjustParam		backFaceCullingAdjustParam;
	[SerializeField] float			color1DankaiHeightDifferenceYards;

	public int						ColorDankaiCount;

	public bool				activeFlag;
	[SerializeField] float			moveSpeed;
	[SerializeField] float			pointSize;
	[SerializeField] float			correctionHeight;
	int								playerCameraOnlyLayer;

	[SerializeField] float					gridCellLengthYards;
	bool									gridCellLengthYardsIsChanged;

	void Awake()
	{
		this.playerCameraOnlyLayer = UnityEngine.LayerMask.NameToLayer("Player0");
	}//void Awake()
	
	// getGroundHeight
	float GetGroundHeight( UnityEngine.Vector3 position, out Ground.Type groundType )
	{
		groundType = Ground.Type.Count;
		UnityEngine.Vector3		p = position;
		p.y += 70f;
		UnityEngine.RaycastHit					raycastHit;
		bool	b = UnityEngine.Physics.Raycast( p, UnityEngine.Vector3.down, out raycastHit, 80f, Utility.GROUND_ONLY_LAYER_MASK );
		if ( b )
		{
			Ground		g = raycastHit.collider.gameObject.GetComponent<Ground>();
			if ( g != null )
			{
				groundType = g.GetType();
			}
			return raycastHit.point.y;
		}
		return float.NegativeInfinity;
	}//float GetGroundHeight( UnityEngine.Vector3 position, out Ground.Type groundType )

	// DrawGizmos
	void OnDrawGizmos()
	{
#if UNITY_EDITOR
		{
			Ground.Type		groundType;
			var rror = GetGroundHeight( base.transform.position, out groundType );
			float correction = 0.1f;
			foreach ( var i in cullingDebugList )
			{
				UnityEngine.Vector3 pos = i.pos;
				pos.y = rror - correction;
				UnityEngine.Gizmos.color = UnityEngine.Color.blue;
				UnityEngine.Gizmos.DrawSphere( pos, 0.8f );
				UnityEngine.Gizmos.color = UnityEngine.Color.black;
				pos.y -= correction;
				UnityEngine.Gizmos.DrawSphere( pos, 0.6f );
			}
		}

		// 接触位置表示
		UnityEngine.Gizmos.color = UnityEngine.Color.yellow;
		int count = drawGizmoContactPoints.Count;
		for(int i=0; i<count; i++) {
			UnityEngine.Gizmos.DrawSphere(drawGizmoContactPoints[i], 0.1f);
		}
#endif
	}//void OnDrawGizmos()

	float AverageVerticesHeight( int backCount, ref float stageHeight )
	{
		return this.CacheVertexGroundRaycastResult( backCount, ref stageHeight );
	}//float AverageVerticesHeight( int backCount, ref float stageHeight )

	public float CacheVertexGroundRaycastResult( int backCount, ref float stageHeight )
	{
		UnityEngine.Vector3 localXAxis = base.transform.right;
		UnityEngine.Vector3 localZAxis = base.transform.forward;

		float gridCellLength			= this.gridCellLengthYards;
		float gridCellLengthMetre		= gridCellLength * Utility.YARD_TO_METER;

		UnityEngine.Vector3 beginOffsetZ = -localZAxis * ( gridCellLengthMetre * 0.5f + gridCellLengthMetre );
		UnityEngine.Vector3 beginOffsetX = -localXAxis * ( gridCellLengthMetre * 0.5f + gridCellLengthMetre * 2.0f );
		UnityEngine.Vector3 beginPosition = base.transform.position + beginOffsetZ + beginOffsetX;

		float	sum			= 0.0f;
		int		count		= 0;
		float	maxHeight	= -1000.0f;

		for ( int row = 0; row < this.numRows + 1; row++ )
		{
			for ( int vertex = 0; vertex < 6; vertex++ )
			{
				// beginPosition origin: grid start position where the character stands
				UnityEngine.Vector3 pos			= beginPosition;
				float						f1	= ( gridCellLengthMetre * row );
				pos.x							+= localZAxis.x * f1;
				pos.y							+= localZAxis.y * f1;
				pos.z							+= localZAxis.z * f1;
				float						f2	= this.size * ( vertex );
				pos.x							+= localXAxis.x * f2;
				pos.y							+= localXAxis.y * f2;
				pos.z							+= localXAxis.z * f2;
				Ground.Type groundType;
				float h = GetGroundHeight( pos, out groundType );
				bool b1			= HeightFitVertices2.IsGridDrawGround( groundType );
				bool error		= ( h == float.NegativeInfinity );
				UnityEngine.Vector3 position	= pos;
				position.y		= ( error ? 0.0f : h );
				this.verticesGroundRaycastResult[ row * 6 + vertex ].position			= position;
				this.verticesGroundRaycastResult[ row * 6 + vertex ].gridVisibleGround	= b1;
				if ( b1 && !error )
				{
					sum += h;
					count++;
					maxHeight = ( h > maxHeight ? h : maxHeight );
				}
			}//for ( int vertex = 0; vertex < 6; vertex++ )
		}//for ( int row = 0; row < this.numRows + 1; row++ )

		float average = 0.0f;
		if ( count > 0 )
		{
			average = sum / count;
		}
		stageHeight = ( maxHeight - average ) / 3.0f;
		return average;
	}//public float CacheVertexGroundRaycastResult( int backCount, ref float stageHeight )
    
	public int VertexIndex_To_CacheVertexIndex( int vertexIndex, int rowIndex )
	{
		int i = ( vertexIndex % 4 );
		int j = ( vertexIndex - i );
		int index = ( ( j / 4 ) + rowIndex * 6 );
		index += VertexIndex_To_CacheVertexIndex_MapTable[ i ];
		return index;
	}//public int VertexIndex_To_CacheVertexIndex( int vertexIndex, int rowIndex )

	private int[] VertexIndex_To_CacheVertexIndex_MapTable = new[] { 0, 6, 1, 7 };

	public struct VertexGroundRaycastResult
	{
		public bool					gridVisibleGround;
		public UnityEngine.Vector3	position;

	}// public struct VertexGroundRaycastResult

	public void Show()
	{
	}

	public void Hide()
	{
	}

	/// <summary>
	/// Deletes the grid game objects.
	/// </summary>
	public void Delete()
	{
		if ( this.copies == null )
		{
			return;
		}
		for ( int i = 0; i < this.copies.Length; i++ )
		{
			GameObject.Destroy( this.copies[ i ] );
		}//for ( int i = 0; i < this.copies.Length; i++ )
		this.copies = null;
	}//public void Delete()

	void UpdateGrid()
	{
		if ( !generationType_trueGrid_falseArrow )
		{
			return;
		}
		// デバッグラインを非表示
		this.cullingDebugList.Clear();
		this.averageVerticesHeight = AverageVerticesHeight( backCount: 1, stageHeight: ref this.color1DankaiHeightDifferenceYards );
		for ( int i = 0; i < this.copies.Length; i++ )
		{
			HeightFitVertices2	hfv	= this.copies[ i ].GetComponent<HeightFitVertices2>();
			hfv.FitHeightAndSetColor_Fix( this.averageVerticesHeight, this.verticesGroundRaycastResult, i );
		}//for ( int  i = 0; i < this.copies.Length; i++ )
	}//void UpdateGrid()

	public void SetActive( bool active )
	{
		if ( activeFlag )
		{
			gameObject.SetActive( active );
		}
	}//public void SetActive( bool active )

	public void UpdateZoomGridPosition( UnityEngine.Vector3 position, UnityEngine.Vector3 ballFlyDirection )
	{
		if ( Singleton<DebugManager>.Instance.DebugParams.DisableGrid )
		{
			return;
		}
		if ( !generationType_trueGrid_falseArrow )
		{
			return;
		}
		if ( this.copies == null )
		{
			return;
		}
		float gridCellLength			= this.gridCellLengthYards;
		float gridCellLengthMetre	= gridCellLength * Utility.YARD_TO_METER;
		position.y						= 0.0f;
		base.transform.position			= position;
		UnityEngine.Vector3 v		= ballFlyDirection;
		v.y							= 0.0f;
		v.Normalize();
		base.transform.SetEulerAngleY( Utility.DirectionHorizontalToRadian( v ) * Mathf.Rad2Deg );

		for ( int i = 0; i < this.numRows; i++ ) {
			this.copies[i].transform.position = base.transform.position + v * (gridCellLengthMetre * i) - v * (gridCellLengthMetre * 1);
		}
		this.UpdateGrid();
	}//public void UpdateZoomGridPosition( Vector3 position, Vector3 ballFlyDirection )
    
	public void ConfigureZoom( int numRows )
	{
		if ( Singleton<DebugManager>.Instance.DebugParams.DisableGrid )
		{
			return;
		}
		if ( !generationType_trueGrid_falseArrow )
		{
			return;
		}
		float gridCellLength			= this.gridCellLengthYards;
		float gridCellLengthMetre		= gridCellLength * Utility.YARD_TO_METER;
		this.size						= gridCellLengthMetre;
		this.numRows					= numRows;
		if ( this.copies != null && this.copies.Length < numRows )
		{
			this.Delete();
		}

		if ( this.copies == null )
		{
			this.verticesGroundRaycastResult			= new HeightGridInstantiater.VertexGroundRaycastResult[ 480 ];
			this.copies					= new GameObject[ numRows ];
			GameObject	pug				= GameObject.Find( "PatterTestGrid" );
			if ( pug != null )
			{
				pug.SetActive( false );
			}
			UnityEngine.Vector3 startPosition = this.transform.position;
			startPosition.y = 0.0f;
			for ( int i = 0; i < numRows; i++ )
			{
				this.copies[ i ] = GameObject.Instantiate( this.prefabGrid, startPosition + this.transform.forward * ( gridCellLengthMetre * i ) - this.transform.forward * ( gridCellLengthMetre * 1 ), this.transform.rotation ) as GameObject;
				this.copies[ i ].transform.localScale = new Vector3( gridCellLengthMetre, 1.0f, gridCellLengthMetre );
				this.copies[ i ].transform.parent = this.transform;

				this.copies[ i ].layer = playerCameraOnlyLayer;

				HeightFitVertices2 hfv = this.copies[ i ].GetComponent<HeightFitVertices2>();
				hfv.SetNumber( i + 1, this.moveSpeed, this.pointSize, this.correctionHeight );
				var meshFilter = this.copies[ i ].GetComponent<MeshFilter>();
				if ( meshFilter != null )
				{
					meshFilter.GetComponent<UnityEngine.Renderer>().sortingOrder = 1;
				}

				hfv.SetHeightGridInstantiater( this );
				hfv.PutterGridManager = this.putterGridManager;
				hfv.IsFirstRow = ( i == 0 );
			}//for ( int i = 0; i < numRows; i++ )
		}//if ( this.copies == null )
		this.UpdateGrid();
	}//public void ConfigureZoom( int numRows )
    
	public float GridCellLengthYards {
        get { return this.gridCellLengthYards; }
        set { this.gridCellLengthYards = value; }
    }
    
	void OnValidate()
	{
        this.gridCellLengthYardsIsChanged = true;
    }

	void Update()
	{
	}//void Update()
}//public class HeightGridInstantiater : MonoBehaviour

using SlimDX;

namespace LanlaNor
{
	/// <summary>
	/// Something placed in a graphic window: a base matrix (position and turn) and a scale,
	/// which together make the object matrix, and a bounding radius. An instance can share its
	/// source's placement through refBaseMatrix and refBaseVScale, which are then applied on
	/// top of its own.
	/// </summary>
	public abstract class BasicVisibleObject
	{
		public AbstractGraphicWindow graphicWindow;
		public bool isInModeling;

		public Matrix baseMatrixInternal = Matrix.Identity;
		public Vector3 vScaleInternal = new Vector3(1f, 1f, 1f);
		public ReferenceMatrix refBaseMatrix;
		public ReferenceVector3 refBaseVScale;

		/// <summary>
		/// Radius of the bounding sphere in object space (before vScale).
		/// </summary>
		public float objectRadius = 1f;

		/// <summary>
		/// The placement, with the shared reference placement of an instance applied.
		/// </summary>
		public Matrix baseMatrix
		{
			get
			{
				return this.refBaseMatrix != null ? this.baseMatrixInternal * this.refBaseMatrix.matrix : this.baseMatrixInternal;
			}
			set
			{
				this.baseMatrixInternal = this.refBaseMatrix != null ? value * Matrix.Invert(this.refBaseMatrix.matrix) : value;
			}
		}

		/// <summary>
		/// Setting the placement also brings the frames up to date.
		/// </summary>
		public Matrix BaseMatrix
		{
			get { return this.baseMatrix; }
			set
			{
				this.baseMatrix = value;
				this.UpdateFrameMatrices();
			}
		}

		public virtual Vector3 vScale
		{
			get
			{
				if (this.refBaseVScale != null)
				{
					return new Vector3(this.vScaleInternal.X * this.refBaseVScale.v.X, this.vScaleInternal.Y * this.refBaseVScale.v.Y, this.vScaleInternal.Z * this.refBaseVScale.v.Z);
				}
				return this.vScaleInternal;
			}
			set { this.vScaleInternal = value; }
		}

		/// <summary>
		/// Scale, then placement.
		/// </summary>
		public Matrix ObjectMatrix
		{
			get { return Matrix.Scaling(this.vScale) * this.baseMatrix; }
			set { this.baseMatrix = Matrix.Invert(Matrix.Scaling(this.vScale)) * value; }
		}

		/// <summary>
		/// The bounding radius in world size: objectRadius times the largest scale.
		/// </summary>
		public float ObjectRadius
		{
			get
			{
				Vector3 s = this.vScale;
				return this.objectRadius * System.Math.Max(System.Math.Abs(s.X), System.Math.Max(System.Math.Abs(s.Y), System.Math.Abs(s.Z)));
			}
			set
			{
				Vector3 s = this.vScale;
				float maxScale = System.Math.Max(System.Math.Abs(s.X), System.Math.Max(System.Math.Abs(s.Y), System.Math.Abs(s.Z)));
				this.objectRadius = maxScale > 0 ? value / maxScale : value;
			}
		}

		/// <summary>
		/// The translation of the placement. Setting it moves the object and its frames.
		/// </summary>
		public Vector3 Position
		{
			get
			{
				Matrix m = this.baseMatrix;
				return new Vector3(m.M41, m.M42, m.M43);
			}
			set
			{
				Matrix m = this.baseMatrix;
				m.M41 = value.X;
				m.M42 = value.Y;
				m.M43 = value.Z;
				this.BaseMatrix = m;
			}
		}

		/// <summary>
		/// Brings the world matrices of the object's parts up to date with its placement.
		/// </summary>
		public virtual void UpdateFrameMatrices()
		{
		}
	}
}

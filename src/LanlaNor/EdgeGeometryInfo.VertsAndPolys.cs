namespace LanlaNor
{
	public partial struct EdgeGeometryInfo
	{
		/// <summary>
		/// The component's vertex at the record's A end.
		/// </summary>
		public static BaseVertex GetVertA(BaseComponent component, ref EdgeGeometryInfo info)
		{
			return component.ar_Vertexs[info.vertA];
		}

		/// <summary>
		/// The component's vertex at the record's B end.
		/// </summary>
		public static BaseVertex GetVertB(BaseComponent component, ref EdgeGeometryInfo info)
		{
			return component.ar_Vertexs[info.vertB];
		}

		/// <summary>
		/// The polygon on the record's A side, or null for none.
		/// </summary>
		public static BasePolygon GetPolyA(BaseComponent component, ref EdgeGeometryInfo info)
		{
			if (info.polyA < 0)
			{
				return null;
			}
			return component.ar_Polys[info.polyA];
		}

		/// <summary>
		/// The polygon on the record's B side, or null for none.
		/// </summary>
		public static BasePolygon GetPolyB(BaseComponent component, ref EdgeGeometryInfo info)
		{
			if (info.polyB < 0)
			{
				return null;
			}
			return component.ar_Polys[info.polyB];
		}
	}
}

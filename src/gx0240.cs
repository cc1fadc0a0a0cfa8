/*
 * Serves a paged lookup over the ScrConfi table and reads two objects back from the session. The
 * data store helper builds one of two SQL statements per call: a paged, ordered list of ScrConfi
 * rows filtered by lower bounds on the three key columns and optional LIKE filters, or a count of
 * the same filtered rows. It then copies result columns into caller buffers by position. Two
 * procedures follow the same pattern: each deserializes one session string as XML into a fresh
 * structured object and returns it.
 */
using System;
using GeneXus.Application;
using GeneXus.Data;
using GeneXus.Data.ADO;
using GeneXus.Data.NTier;
using GeneXus.Data.NTier.ADO;
using GeneXus.Http;
using GeneXus.Procedure;
using GeneXus.Utils;

namespace GeneXus.Programs
{
	/// <summary>
	/// Works through cursor numbers: 0 is the paged list and 1 is the count. The SQL for each is
	/// built per call in getDynamicStatement.
	/// </summary>
	public class gx0240__default : DataStoreHelperBase, IDataStoreHelper
	{
		/// <summary>
		/// Built on the first getCursors call and shared by every instance of the helper.
		/// </summary>
		private static CursorDef[] def;
		/// <summary>
		/// Returns a two-element array: the SQL text, then a flag array with one slot per ParDef of
		/// cursor 0 (nine). A slot set to 1 lines up by index with a parameter whose placeholder
		/// the SQL left out.
		/// </summary>
		protected Object[] conditional_H002F2( IGxContext context ,
		                                       string AV9cScrCamCantidad ,
		                                       string AV10cScrCamImporte ,
		                                       string A952ScrCamCant ,
		                                       string A953ScrCamImpo ,
		                                       short AV6cScrConId ,
		                                       int AV7cScrEspId ,
		                                       int AV8cScrFunId )
		{
			System.Text.StringBuilder sWhereString = new System.Text.StringBuilder();
			string scmdbuf;
			short[] GXv_int4 = new short[9] ;
			Object[] GXv_Object5 = new Object[2];
			string sSelectString = " [ScrCamImpo], [ScrCamCant], [ScrFunId], [ScrEspId], [ScrConId]";
			string sFromString = " FROM [ScrConfi] WITH (NOLOCK)" ;
			string sOrderString = "" ;
			// The bounds apply column by column, not as a combined key. With bounds (3, 0, 0), row
			// (5, 0, 0) passes, but row (5, -1, 0) is dropped even though it sorts after (3, 0,
			// 0).
			AddWhere(sWhereString, "([ScrConId] >= @AV6cScrConId and [ScrEspId] >= @AV7cScrEspId and [ScrFunId] >= @AV8cScrFunId)");
			// The value is right-trimmed first, so a filter of only spaces counts as empty and
			// adds no LIKE clause.
			if ( ! String.IsNullOrEmpty(StringUtil.RTrim( AV9cScrCamCantidad)) )
			{
				AddWhere(sWhereString, "([ScrCamCant] like @lV9cScrCamCantidad)");
			}
			else
			{
				// Slot 3 matches the @lV9cScrCamCantidad ParDef, whose placeholder this branch
				// leaves out of the SQL.
				GXv_int4[3] = 1;
			}
			if ( ! String.IsNullOrEmpty(StringUtil.RTrim( AV10cScrCamImporte)) )
			{
				AddWhere(sWhereString, "([ScrCamImpo] like @lV10cScrCamImporte)");
			}
			else
			{
				GXv_int4[4] = 1;
			}
			sOrderString += " ORDER BY [ScrConId], [ScrEspId], [ScrFunId]";
			// ROW_NUMBER uses the same ordering inside the derived table, and the outer filter
			// keeps row numbers from From to To inclusive. From 11 and To 20 give rows 11 to 20.
			// If To is below From, the upper limit becomes the largest bigint, so From 11 and To 0
			// return row 11 to the end.
			scmdbuf = "SELECT * FROM (SELECT " + sSelectString + ", ROW_NUMBER() OVER (" + sOrderString + " ) AS GX_ROW_NUMBER" + sFromString + sWhereString + ") AS GX_CTE WHERE GX_ROW_NUMBER >= @GXPagingFrom2 AND GX_ROW_NUMBER <= (CASE WHEN (@GXPagingTo2 < @GXPagingFrom2) THEN CAST(0x7FFFFFFFFFFFFFFF AS bigint) ELSE @GXPagingTo2 END)";
			// This SQL Server hint asks the optimizer to favor returning the first 11 rows
			// quickly, which matches this cursor's fetch size.
			scmdbuf += " OPTION (FAST 11)";
			GXv_Object5[0] = scmdbuf;
			GXv_Object5[1] = GXv_int4;
			return GXv_Object5 ;
		}

		/// <summary>
		/// Uses the same WHERE clause as the list query but has no ordering or paging, so the count
		/// covers the whole filtered set. Its flag array has five slots, matching the five ParDefs
		/// of cursor 1.
		/// </summary>
		protected Object[] conditional_H002F3( IGxContext context ,
		                                       string AV9cScrCamCantidad ,
		                                       string AV10cScrCamImporte ,
		                                       string A952ScrCamCant ,
		                                       string A953ScrCamImpo ,
		                                       short AV6cScrConId ,
		                                       int AV7cScrEspId ,
		                                       int AV8cScrFunId )
		{
			System.Text.StringBuilder sWhereString = new System.Text.StringBuilder();
			string scmdbuf;
			short[] GXv_int6 = new short[5] ;
			Object[] GXv_Object7 = new Object[2];
			scmdbuf = "SELECT COUNT(*) FROM [ScrConfi] WITH (NOLOCK)" ;
			AddWhere(sWhereString, "([ScrConId] >= @AV6cScrConId and [ScrEspId] >= @AV7cScrEspId and [ScrFunId] >= @AV8cScrFunId)");
			if ( ! String.IsNullOrEmpty(StringUtil.RTrim( AV9cScrCamCantidad)) )
			{
				AddWhere(sWhereString, "([ScrCamCant] like @lV9cScrCamCantidad)");
			}
			else
			{
				GXv_int6[3] = 1;
			}
			if ( ! String.IsNullOrEmpty(StringUtil.RTrim( AV10cScrCamImporte)) )
			{
				AddWhere(sWhereString, "([ScrCamImpo] like @lV10cScrCamImporte)");
			}
			else
			{
				GXv_int6[4] = 1;
			}
			scmdbuf = scmdbuf + sWhereString;
			GXv_Object7[0] = scmdbuf;
			GXv_Object7[1] = GXv_int6;
			return GXv_Object7 ;
		}

		/// <summary>
		/// Casts the constraint array by position: two filter strings, two column strings, then a
		/// short and two ints. Callers must pass them in that order and with those types, or a cast
		/// fails.
		/// </summary>
		public override Object [] getDynamicStatement( int cursor ,
		                                               IGxContext context ,
		                                               Object [] dynConstraints )
		{
			switch ( cursor )
			{
				case 0 :
					return conditional_H002F2(context, (string)dynConstraints[0] , (string)dynConstraints[1] , (string)dynConstraints[2] , (string)dynConstraints[3] , (short)dynConstraints[4] , (int)dynConstraints[5] , (int)dynConstraints[6] );
				case 1 :
					return conditional_H002F3(context, (string)dynConstraints[0] , (string)dynConstraints[1] , (string)dynConstraints[2] , (string)dynConstraints[3] , (short)dynConstraints[4] , (int)dynConstraints[5] , (int)dynConstraints[6] );
			}
			return base.getDynamicStatement(cursor, context, dynConstraints);
		}

		/// <summary>
		/// Calls cursorDefinitions first so that def is filled before it is indexed. Each call
		/// returns new cursor objects over the shared definitions.
		/// </summary>
		public ICursor[] getCursors( )
		{
			cursorDefinitions();
			return new Cursor[] {
			 new ForEachCursor(def[0])
			,new ForEachCursor(def[1])
			};
		}

		/// <summary>
		/// The null check makes the definitions build only once.
		/// </summary>
		private void cursorDefinitions( )
		{
			if ( def == null )
			{
				 Object[] GXv_Object8 ;
				 GXv_Object8 = new Object[9];
				// The paging entries at 5 to 8 repeat the two names in the order their
				// placeholders occur in the list SQL: From, To, From, To.
				GXv_Object8[0] = new ParDef("@AV6cScrConId",GXType.Int16,4,0) ;
				GXv_Object8[1] = new ParDef("@AV7cScrEspId",GXType.Int32,5,0) ;
				GXv_Object8[2] = new ParDef("@AV8cScrFunId",GXType.Int32,9,0) ;
				GXv_Object8[3] = new ParDef("@lV9cScrCamCantidad",GXType.NVarChar,40,0) ;
				GXv_Object8[4] = new ParDef("@lV10cScrCamImporte",GXType.NVarChar,40,0) ;
				GXv_Object8[5] = new ParDef("@GXPagingFrom2",GXType.Int32,9,0) ;
				GXv_Object8[6] = new ParDef("@GXPagingTo2",GXType.Int32,9,0) ;
				GXv_Object8[7] = new ParDef("@GXPagingFrom2",GXType.Int32,9,0) ;
				GXv_Object8[8] = new ParDef("@GXPagingTo2",GXType.Int32,9,0) ;
				Object[] GXv_Object9 ;
				 GXv_Object9 = new Object[5];
				GXv_Object9[0] = new ParDef("@AV6cScrConId",GXType.Int16,4,0) ;
				GXv_Object9[1] = new ParDef("@AV7cScrEspId",GXType.Int32,5,0) ;
				GXv_Object9[2] = new ParDef("@AV8cScrFunId",GXType.Int32,9,0) ;
				GXv_Object9[3] = new ParDef("@lV9cScrCamCantidad",GXType.NVarChar,40,0) ;
				GXv_Object9[4] = new ParDef("@lV10cScrCamImporte",GXType.NVarChar,40,0) ;
				// The fourth-from-last argument is the fetch size: 11 rows per round trip for the
				// list and 1 for the count.
				def = new CursorDef[] {
						new CursorDef("H002F2", "scmdbuf",false, GxErrorMask.GX_NOMASK  | GxErrorMask.GX_MASKLOOPLOCK, false, this,GXv_Object8, 11, GxCacheFrequency.OFF, false, false )
						,new CursorDef("H002F3", "scmdbuf",false, GxErrorMask.GX_NOMASK  | GxErrorMask.GX_MASKLOOPLOCK, false, this,GXv_Object9, 1, GxCacheFrequency.OFF, false, false )
				};
			}
		}

		/// <summary>
		/// Buffer slots follow the SELECT column order: ScrCamImpo and its null flag, ScrCamCant
		/// and its null flag, then ScrFunId, ScrEspId and ScrConId. The caller's buffers must have
		/// exactly this layout and these element types.
		/// </summary>
		public void getResults( int cursor ,
		                        IFieldGetter rslt ,
		                        Object [] buf )
		{
			switch ( cursor )
			{
				case 0 :
					((string[]) buf[0])[0] = rslt.getString(1, 40);
					((bool[]) buf[1])[0] = rslt.wasNull(1);
					((string[]) buf[2])[0] = rslt.getString(2, 40);
					((bool[]) buf[3])[0] = rslt.wasNull(2);
					((int[]) buf[4])[0] = rslt.getInt(3);
					((int[]) buf[5])[0] = rslt.getInt(4);
					((short[]) buf[6])[0] = rslt.getShort(5);
					return;
				// COUNT(*) is read as a long into the first buffer slot.
				case 1 :
					((long[]) buf[0])[0] = rslt.getLong(1);
					return;
			}
		}

		/// <summary>
		/// Binding is left entirely to the base class.
		/// </summary>
		void IDataStoreHelper.setParameters( int cursor ,
		                                     IFieldSetter stmt ,
		                                     Object [] parms )
		{
			base.setParameters( cursor, stmt, parms);
		}

	}

	/// <summary>
	/// Deserializes the XML stored under the session key "datos_conexion" into a new object and
	/// hands it back.
	/// </summary>
	public class get_sdt_datos_conexion : GXProcedure
	{
		/// <summary>
		/// Owns a new context, so IsMain makes cleanup close its connections.
		/// </summary>
		public get_sdt_datos_conexion( )
		{
			context = new GxContext( );
			DataStoreUtil.LoadDataStores( context);
			IsMain = true;
			context.SetDefaultTheme("FennovanCarmine");
		}

		/// <summary>
		/// Shares the caller's context, and IsMain false keeps cleanup from closing connections the
		/// caller still uses.
		/// </summary>
		public get_sdt_datos_conexion( IGxContext context )
		{
			this.context = context;
			IsMain = false;
		}

		/// <summary>
		/// initialize replaces the object created here, so the value returned is the one initialize
		/// creates and executePrivate fills.
		/// </summary>
		public void execute( out SdtSDT_Datos_Conexion aP0_SDT_Datos_Conexion )
		{
			this.AV8SDT_Datos_Conexion = new SdtSDT_Datos_Conexion(context) ;
			initialize();
			executePrivate();
			aP0_SDT_Datos_Conexion=this.AV8SDT_Datos_Conexion;
		}

		public SdtSDT_Datos_Conexion executeUdp( )
		{
			// Uses the private field as the out target, then returns the same object.
			execute(out aP0_SDT_Datos_Conexion);
			return AV8SDT_Datos_Conexion ;
		}

		/// <summary>
		/// Runs a new instance on a thread pool thread. The out value is this instance's field, not
		/// the object the queued instance fills.
		/// </summary>
		public void executeSubmit( out SdtSDT_Datos_Conexion aP0_SDT_Datos_Conexion )
		{
			get_sdt_datos_conexion objget_sdt_datos_conexion;
			objget_sdt_datos_conexion = new get_sdt_datos_conexion();
			objget_sdt_datos_conexion.AV8SDT_Datos_Conexion = new SdtSDT_Datos_Conexion(context) ;
			objget_sdt_datos_conexion.context.SetSubmitInitialConfig(context);
			objget_sdt_datos_conexion.initialize();
			System.Threading.ThreadPool.QueueUserWorkItem( PropagateCulture(new System.Threading.WaitCallback( executePrivateCatch )),objget_sdt_datos_conexion);
			aP0_SDT_Datos_Conexion=this.AV8SDT_Datos_Conexion;
		}

		/// <summary>
		/// Logs the exception under "PlanCapacitacion", then rethrows it with its original stack.
		/// </summary>
		private void executePrivateCatch( object stateInfo )
		{
			try
			{
				((get_sdt_datos_conexion)stateInfo).executePrivate();
			}
			catch ( Exception e )
			{
				GXUtil.SaveToEventLog("PlanCapacitacion", e);
				throw ;
			}
		}

		void executePrivate( )
		{
			// cleanup runs only after deserialization succeeds. An exception from FromXml skips
			// it.
			AV8SDT_Datos_Conexion.FromXml(AV9Session.Get("datos_conexion"), null, "", "");
			cleanup();
		}

		public override void cleanup( )
		{
			CloseOpenCursors();
			// Connections are closed only when this procedure created its own context.
			if ( IsMain )
			{
				context.CloseConnections();
			}
			ExitApp();
		}

		protected void CloseOpenCursors( )
		{
		}

		public override void initialize( )
		{
			AV8SDT_Datos_Conexion = new SdtSDT_Datos_Conexion(context);
			AV9Session = context.GetSession();
			/* GeneXus formulas. */
			context.Gx_err = 0;
		}

		private IGxSession AV9Session;
		private SdtSDT_Datos_Conexion aP0_SDT_Datos_Conexion ;
		private SdtSDT_Datos_Conexion AV8SDT_Datos_Conexion ;
	}

	/// <summary>
	/// Same pattern as get_sdt_datos_conexion, reading the session key "global" into an
	/// SdtsdtGlobal.
	/// </summary>
	public class get_sdtglobal : GXProcedure
	{
		public get_sdtglobal( )
		{
			context = new GxContext( );
			DataStoreUtil.LoadDataStores( context);
			IsMain = true;
			context.SetDefaultTheme("FennovanCarmine");
		}

		public get_sdtglobal( IGxContext context )
		{
			this.context = context;
			IsMain = false;
		}

		public void execute( out SdtsdtGlobal aP0_SdtGlobal )
		{
			this.AV9SdtGlobal = new SdtsdtGlobal(context) ;
			initialize();
			executePrivate();
			aP0_SdtGlobal=this.AV9SdtGlobal;
		}

		public SdtsdtGlobal executeUdp( )
		{
			execute(out aP0_SdtGlobal);
			return AV9SdtGlobal ;
		}

		public void executeSubmit( out SdtsdtGlobal aP0_SdtGlobal )
		{
			get_sdtglobal objget_sdtglobal;
			objget_sdtglobal = new get_sdtglobal();
			// As in the other procedure, this object belongs to the queued instance, while the
			// caller receives this instance's own field.
			objget_sdtglobal.AV9SdtGlobal = new SdtsdtGlobal(context) ;
			objget_sdtglobal.context.SetSubmitInitialConfig(context);
			objget_sdtglobal.initialize();
			System.Threading.ThreadPool.QueueUserWorkItem( PropagateCulture(new System.Threading.WaitCallback( executePrivateCatch )),objget_sdtglobal);
			aP0_SdtGlobal=this.AV9SdtGlobal;
		}

		private void executePrivateCatch( object stateInfo )
		{
			try
			{
				((get_sdtglobal)stateInfo).executePrivate();
			}
			catch ( Exception e )
			{
				GXUtil.SaveToEventLog("PlanCapacitacion", e);
				throw ;
			}
		}

		void executePrivate( )
		{
			// The session value is parsed as XML. cleanup follows only if parsing does not throw.
			AV9SdtGlobal.FromXml(AV8Session.Get("global"), null, "", "");
			cleanup();
		}

		public override void cleanup( )
		{
			CloseOpenCursors();
			if ( IsMain )
			{
				context.CloseConnections();
			}
			ExitApp();
		}

		protected void CloseOpenCursors( )
		{
		}

		public override void initialize( )
		{
			AV9SdtGlobal = new SdtsdtGlobal(context);
			AV8Session = context.GetSession();
			/* GeneXus formulas. */
			context.Gx_err = 0;
		}

		private IGxSession AV8Session;
		private SdtsdtGlobal aP0_SdtGlobal ;
		private SdtsdtGlobal AV9SdtGlobal ;
	}
}

// Stands in for the GeneXus .NET runtime's data access, which no registry here serves. It runs the cursors
// on SQLite (Microsoft.Data.Sqlite) in place of SQL Server, and drops the SQL Server hints " WITH (NOLOCK)"
// and " OPTION (FAST n)" before it runs a statement.
using System;
using System.Text;
using System.Text.RegularExpressions;
using GeneXus.Application;
using GeneXus.Data;
using GeneXus.Data.ADO;
using GeneXus.Data.NTier.ADO;
using Microsoft.Data.Sqlite;

namespace GeneXus.Data
{
	public enum GXType { Int16, Int32, NVarChar }
}

namespace GeneXus.Data.ADO
{
	[Flags]
	public enum GxErrorMask { GX_NOMASK = 0, GX_MASKLOOPLOCK = 1 }

	public enum GxCacheFrequency { OFF }
}

namespace GeneXus.Data.NTier
{
	public interface IFieldGetter
	{
		string getString( int column, int length );
		bool wasNull( int column );
		short getShort( int column );
		int getInt( int column );
		long getLong( int column );
	}

	public interface IFieldSetter
	{
		void SetParameter( int index, Object value );
	}

	public interface IDataStoreHelper
	{
		Object[] getDynamicStatement( int cursor, IGxContext context, Object[] dynConstraints );
		ICursor[] getCursors();
		void getResults( int cursor, IFieldGetter rslt, Object[] buf );
		void setParameters( int cursor, IFieldSetter stmt, Object[] parms );
	}

	public class ParDef
	{
		public readonly string Name;
		public ParDef( string name, GXType type, int length, int decimals ) { Name = name; }
	}

	public class CursorDef
	{
		public readonly ParDef[] Parameters;

		public CursorDef( string name, string stmt, bool updatable, GxErrorMask errorMask, bool hasNested, IDataStoreHelper parent,
			Object[] parameters, int fetchSize, GxCacheFrequency cacheFrequency, bool hasBlob, bool isForFirst )
		{
			Parameters = Array.ConvertAll( parameters, p => (ParDef)p );
		}
	}

	public interface ICursor { }

	public class Cursor : ICursor
	{
		public readonly CursorDef Definition;
		public SqliteDataReader Reader;
		public short Status = 101;
		public Cursor( CursorDef definition ) { Definition = definition; }
	}

	public class ForEachCursor : Cursor
	{
		public ForEachCursor( CursorDef definition ) : base( definition ) { }
	}

	public abstract class DataStoreHelperBase
	{
		public virtual Object[] getDynamicStatement( int cursor, IGxContext context, Object[] dynConstraints ) => null;

		public void AddWhere( StringBuilder where, string condition ) => where.Append( where.Length == 0 ? " WHERE " : " and " ).Append( condition );

		public void setParameters( int cursor, IFieldSetter stmt, Object[] parms )
		{
			for ( int i = 0; i < parms.Length; i++ )
				stmt.SetParameter( i, parms[i] );
		}
	}

	public class DataStoreProvider
	{
		readonly GxContext context;
		readonly IDataStoreHelper helper;
		readonly Object[][] buffers;
		readonly ICursor[] cursors;
		readonly Object[][] statements;

		public DataStoreProvider( IGxContext context, IDataStoreHelper helper, Object[][] buffers )
		{
			this.context = (GxContext)context;
			this.helper = helper;
			this.buffers = buffers;
			cursors = helper.getCursors();
			statements = new Object[cursors.Length][];
		}

		public void dynParam( int cursor, Object[] dynConstraints ) => statements[cursor] = helper.getDynamicStatement( cursor, context, dynConstraints );

		public void execute( int cursor, Object[] parms )
		{
			close( cursor );
			Cursor c = (Cursor)cursors[cursor];
			SqliteCommand command = context.Connection.CreateCommand();
			command.CommandText = Regex.Replace( (string)statements[cursor][0], @" WITH \(NOLOCK\)| OPTION \(FAST \d+\)", "" );
			helper.setParameters( cursor, new FieldSetter( command, c.Definition.Parameters, (short[])statements[cursor][1] ), parms );
			c.Reader = command.ExecuteReader();
			readNext( cursor );
		}

		public void readNext( int cursor )
		{
			Cursor c = (Cursor)cursors[cursor];
			c.Status = c.Reader.Read() ? (short)0 : (short)101;
			if ( c.Status == 0 )
				helper.getResults( cursor, new FieldGetter( c.Reader ), buffers[cursor] );
		}

		public short getStatus( int cursor ) => ((Cursor)cursors[cursor]).Status;

		public void close( int cursor )
		{
			Cursor c = (Cursor)cursors[cursor];
			c.Reader?.Dispose();
			c.Reader = null;
			c.Status = 101;
		}
	}
}

namespace GeneXus.Data.NTier.ADO
{
	public class FieldSetter : IFieldSetter
	{
		readonly SqliteCommand command;
		readonly ParDef[] parameters;
		readonly short[] leftOut;

		public FieldSetter( SqliteCommand command, ParDef[] parameters, short[] leftOut )
		{
			this.command = command;
			this.parameters = parameters;
			this.leftOut = leftOut;
		}

		public void SetParameter( int index, Object value )
		{
			string name = parameters[index].Name;
			if ( leftOut[index] != 1 && !command.Parameters.Contains( name ) )
				command.Parameters.AddWithValue( name, value );
		}
	}

	public class FieldGetter : IFieldGetter
	{
		readonly SqliteDataReader reader;
		public FieldGetter( SqliteDataReader reader ) { this.reader = reader; }
		public string getString( int column, int length ) => wasNull( column ) ? "" : reader.GetString( column - 1 );
		public bool wasNull( int column ) => reader.IsDBNull( column - 1 );
		public short getShort( int column ) => reader.GetInt16( column - 1 );
		public int getInt( int column ) => reader.GetInt32( column - 1 );
		public long getLong( int column ) => reader.GetInt64( column - 1 );
	}
}

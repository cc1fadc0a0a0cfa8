// Stands in for the GeneXus .NET runtime, which no registry here serves: context, session, procedure base and utilities.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Threading;
using System.Xml;
using GeneXus.Http;
using Microsoft.Data.Sqlite;

namespace GeneXus.Application
{
	public interface IGxContext
	{
		int Gx_err { get; set; }
		IGxSession GetSession();
		void SetDefaultTheme( string theme );
		void SetSubmitInitialConfig( IGxContext context );
		void CloseConnections();
	}

	public class GxContext : IGxContext
	{
		/// <summary>
		/// Static, so every GxContext in the process shares one session and a value set through one
		/// context is read through any other; a runtime web session belongs to one user.
		/// </summary>
		static readonly GxSession session = new GxSession();
		SqliteConnection connection;
		public int Gx_err { get; set; }
		public string Theme { get; private set; }
		public string ConnectionString { get; set; }

		public SqliteConnection Connection
		{
			get
			{
				if ( connection == null )
				{
					connection = new SqliteConnection( ConnectionString );
					connection.Open();
				}
				return connection;
			}
		}

		public IGxSession GetSession() => session;
		public void SetDefaultTheme( string theme ) => Theme = theme;

		public void SetSubmitInitialConfig( IGxContext context )
		{
			GxContext from = (GxContext)context;
			Theme = from.Theme;
			ConnectionString = from.ConnectionString;
		}

		public void CloseConnections()
		{
			connection?.Dispose();
			connection = null;
		}
	}

	public static class DataStoreUtil
	{
		public static void LoadDataStores( IGxContext context )
		{
			((GxContext)context).ConnectionString = Environment.GetEnvironmentVariable( "GX_CONNECTION" ) ?? "Data Source=Default.db";
		}
	}
}

namespace GeneXus.Http
{
	public interface IGxSession
	{
		string Get( string key );
		void Set( string key, string value );
	}

	public class GxSession : IGxSession
	{
		readonly ConcurrentDictionary<string, string> values = new ConcurrentDictionary<string, string>();
		public string Get( string key ) => values.TryGetValue( key, out string value ) ? value : "";
		public void Set( string key, string value ) => values[key] = value;
	}
}

namespace GeneXus.Procedure
{
	using GeneXus.Application;

	public abstract class GXProcedure
	{
		protected IGxContext context;
		protected bool IsMain;
		public virtual void initialize() { }
		public virtual void cleanup() { }

		// Outside a web server there is no application to leave.
		protected void ExitApp() { }

		protected WaitCallback PropagateCulture( WaitCallback callback )
		{
			CultureInfo culture = CultureInfo.CurrentCulture, uiCulture = CultureInfo.CurrentUICulture;
			return state =>
			{
				CultureInfo.CurrentCulture = culture;
				CultureInfo.CurrentUICulture = uiCulture;
				callback( state );
			};
		}
	}
}

namespace GeneXus.Utils
{
	using GeneXus.Application;

	public static class GXUtil
	{
		public static void SaveToEventLog( string source, Exception e ) => Console.Error.WriteLine( source + ": " + e );
	}

	public static class StringUtil
	{
		public static string RTrim( string s ) => s.TrimEnd( ' ' );
	}

	public abstract class GxUserType
	{
		protected IGxContext context;
		XmlDocument document;

		/// <summary>
		/// Keeps the parsed XML as is and ToXml returns it unchanged, or an empty string after a
		/// failed parse; the runtime reads the XML into the type's properties.
		/// </summary>
		public bool FromXml( string xml, object messages, string name, string nameSpace )
		{
			document = null;
			try
			{
				XmlDocument parsed = new XmlDocument();
				parsed.LoadXml( xml );
				document = parsed;
				return true;
			}
			catch ( XmlException )
			{
				return false;
			}
		}

		public string ToXml() => document?.OuterXml ?? "";
	}
}

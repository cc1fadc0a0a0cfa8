/*
 * Checks that the two get procedures give back the XML stored under their session keys, and that
 * non-XML text comes back empty.
 */
using GeneXus.Application;
using GeneXus.Programs;
using Xunit;

public class SessionTests
{
	[Fact]
	public void DatosConexionComesBackFromTheSession()
	{
		// The context goes unused apart from setting the value, yet the procedure, built without
		// it, still reads the value.
		new GxContext().GetSession().Set( "datos_conexion", "<SDT_Datos_Conexion><Servidor>db1</Servidor></SDT_Datos_Conexion>" );
		Assert.Equal( "<SDT_Datos_Conexion><Servidor>db1</Servidor></SDT_Datos_Conexion>", new get_sdt_datos_conexion().executeUdp().ToXml() );
	}

	[Fact]
	public void GlobalComesBackFromTheSessionAndIsEmptyWithoutXml()
	{
		GxContext context = new GxContext();
		context.GetSession().Set( "global", "<sdtGlobal><Empresa>7</Empresa></sdtGlobal>" );
		Assert.Equal( "<sdtGlobal><Empresa>7</Empresa></sdtGlobal>", new get_sdtglobal( context ).executeUdp().ToXml() );
		// Text that is not XML fails to parse, so the result's ToXml is expected to be empty.
		context.GetSession().Set( "global", "no xml" );
		Assert.Equal( "", new get_sdtglobal( context ).executeUdp().ToXml() );
	}
}

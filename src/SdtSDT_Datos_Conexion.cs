/*
 * SDT type holding only the context it was built with.
 */
using GeneXus.Application;
using GeneXus.Utils;

namespace GeneXus.Programs
{
	public class SdtSDT_Datos_Conexion : GxUserType
	{
		public SdtSDT_Datos_Conexion( IGxContext context )
		{
			this.context = context;
		}

	}

}

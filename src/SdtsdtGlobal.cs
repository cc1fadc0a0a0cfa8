/*
 * SDT type holding only the context it was built with.
 */
using GeneXus.Application;
using GeneXus.Utils;

namespace GeneXus.Programs
{
	public class SdtsdtGlobal : GxUserType
	{
		public SdtsdtGlobal( IGxContext context )
		{
			this.context = context;
		}

	}

}

/*
 * Holds an OPC server name with a description and a unit, all defaulting to empty strings.
 */
namespace BelneLia.CIMIO.API
{
	public class OPCSmartDataType
	{
		public string Server;
		public string Description;
        public string Unit;

        public OPCSmartDataType()
        {
            Server = "";
            Description = "";
            Unit = "";
        }
	}
}

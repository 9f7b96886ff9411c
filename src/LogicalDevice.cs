using System;

namespace BelneLia.CIMIO.API
{
    /// <summary>
    ///  This class is mapping a logical device in CIMIO service configuration 
    /// </summary>
    public class LogicalDevice
    {
        private string m_Name                   ;
        private string m_PrimaryNode            ;
        private string m_SecondaryNode          ;
        private string m_PrimaryService         ;
        private string m_SecondaryService       ;
        private string m_PrimaryHistService;
        private string m_SecondaryHistService;
        private bool beRedundant = false;
        private CimioServer primaryServer = null;
        private CimioServer secondaryServer = null;

        /// <summary>
        /// Default CTOR
        /// </summary>
        public LogicalDevice()
        {
            // redundant device properties
            Name                = "";
            PrimaryNode         = "";
            SecondaryNode       = "";
            PrimaryService      = "";
            SecondaryService    = "";

            // Both server references start null and are created on first Get call, so node and
            // service changes made after that call are not seen by the cached servers.
            primaryServer = null;
            secondaryServer = null;
            PrimaryHistoricalService = "";
            SecondaryHistoricalService = "";
        }

        /// <summary>
        /// Redundant Device Name
        /// </summary>
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        /// <summary>
        /// Get or set the primary node of redundant logical device
        /// </summary>
        public string PrimaryNode
        {
            get { return m_PrimaryNode; }
            set { m_PrimaryNode = value; }
        }

        /// <summary>
        /// Set or get the primary service name of redundant logical device
        /// </summary>
        public string PrimaryService
        {
            get { return m_PrimaryService; }
            set { m_PrimaryService = value; }
        }

        /// <summary>
        /// Set or get the primary historical service name of redundant logical device.
        /// Only valid for PI DLGP, otherwise, it should be empty.
        /// </summary>
        public string PrimaryHistoricalService
        {
            get { return m_PrimaryHistService; }
            set { m_PrimaryHistService = value; }
        }

        public string SecondaryNode
        {
            get { return m_SecondaryNode; }
            set { m_SecondaryNode = value; }
        }

        public string SecondaryService
        {
            get { return m_SecondaryService; }
            set { m_SecondaryService = value; }
        }

        /// <summary>
        /// Set or get the secondary historical service name.
        /// Only valid for PI DLGP, otherwise, it should be empty.
        /// </summary>
        public string SecondaryHistoricalService
        {
            get { return m_SecondaryHistService; }
            set { m_SecondaryHistService = value; }
        }

        
        /// <summary>
        /// To indicate the device be redundant for now.
        /// </summary>
        public bool BeRedundant
        {
            [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            get { return beRedundant; }
            [param: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            set { beRedundant = value; }
        }

        public CimioServer GetPrimaryServer()
        {
            // The primary server object is only filled with node and service; unlike the
            // secondary, its configuration is not loaded here.
            if (primaryServer == null)
            {
                primaryServer = new CimioServer();
                primaryServer.ServerNode = this.PrimaryNode;
                primaryServer.DLGPService = this.PrimaryService;
            }
            return primaryServer;
        }

        public CimioServer GetSecondaryServer()
        {
            // With BeRedundant false and no cached server, this returns null, so callers must
            // handle a null secondary.
            if (secondaryServer == null && beRedundant)
            {
                secondaryServer = new CimioServer();
                secondaryServer.Name = this.SecondaryService;
                secondaryServer.ServerNode = this.SecondaryNode;
                secondaryServer.DLGPService = this.SecondaryService;
                // Any failure while loading the configuration is swallowed, so the returned server
                // may hold only name, node and service; it stays cached, so later calls do not try
                // the load again.
                try
                {
                    CimioApi.GetServerConfiguration(secondaryServer);
                }
                catch (Exception)
                {

                }
            }
            return secondaryServer;
        }

    }
}

using System;
using System.Collections.Generic;

namespace BelneLia.CIMIO.API
{
    /// <summary>
    /// Configures the two Bailey SEMAPI helper processes: Processes[0] is the DLGP and Processes[1]
    /// is the DIOP, and both the argument builder and the defaults depend on that order.
    /// </summary>
    public class CimioSemAPI : CimioServer
    {
        private int semReceiveTimeout;     ///< receive timeout.
        private int semSendTimeout;        ///< send timeout.
        private int semShutdownTimeout;    ///< shutdown timeout.
        private SemAPIDebugLevel semDebugLevel;   ///< debug level.
        private string dlgpLog1FileName; ///< CBSemDLGP log file 1.
        private string dlgpLog2FileName; ///< CBSemDLGP log file 2.
        private string diopLog1FileName; ///< CBSemDIOP log file 1.
        private string diopLog2FileName; ///< CBSemDIOP log file 2.
        private int semLogFileSize;      ///< log file size.

        private int liLogicalIci;    ///,CIMIO only ICI number
        private int semTimeOffset;      ///< time difference beteen CIMIO host and Bailey host.
        private bool useDcsTime;        ///< Use bailey clock.
        private bool useLocalTime;      ///< use local time.
        private bool newTimes;          ///< use separate time stamps.

        private int iciReconnectDelay;   ///< seconds for next retry while fail to connect to ICI. 
        private int clientTimeout;       ///< seconds before client disconnect if idle .
        private int maxExceptReading;    ///< number of database scan per exception screen checking.
        private int timeSyncTimeout;     ///< inital time synchronization time.

        private bool useExcepScreen;    ///< use bailey exception screen.
        private bool semStationControl;    ///,CIMIO Station Control Option, Default value ,<c>True</c>.
        private int watchDogTimer;       ///< ICI watch dog timer.
        private int iciModuleWatchDog;   ///,CIMIO module watch dog, Default value 300.
        private bool semDisableWallClock;  ///< disable sending date time change events.

        private int semExceptSleepTimePerIteration;  ///< Option <c>‑slpt </c> argument.
        private bool restartIfNoIo;           ///< option <c>‑norestart </c>.
        private bool semHNCCEnabled;            ///< option <c>‑hncc </c>.
        private int sysWaitBtwPolls;             ///< option ‑pollwait <c>n</c>.
        private int semForceUpdate;               ///< option  <c>‑forceupdate n</c>.
        private bool semLogFileAlwaysOpen;          ///< option ‑aopen. 
        private bool autoDisconnect;
        private bool prepareLowerPriority;
        /// <summary>
        /// Every default goes through its property, so a reader calling AnalysisArgument later only
        /// replaces values it finds and keeps these for any switch that is absent.
        /// </summary>
        public CimioSemAPI()
        {
            this.ReceiveTimeout = 10;
            this.SendTimeout = 10;
            this.ShutdownTimeout = 300;
            this.DebugLevel = SemAPIDebugLevel.WARNING;
            this.DLGPLog1FileName = "bailey_dlgp1.log";
            this.DLGPLog2FileName = "bailey_dlgp2.log";
            this.DIOPLog1FileName = "bailey_diop1.log";
            this.DIOPLog2FileName = "bailey_diop2.log";
            this.LogFileSize = 5;

            this.LogicalICI = 1;
            this.DCSTimeOffset = 0;
            this.UseDcsTime = true;
            this.UseLocalTime = false;
            this.UnsolNewTimes = false;

            this.ICIReconnectDelay = 5;  //5 sec
            this.ClientTimeout = 0;      // no time out
            // The value 15 is one less than the 16-block read limit, which leaves one block for
            // overhead.
            this.MaxExceptionRead = 15;  // max read block can be 16 but read one block for over head
            this.TimeSyncTimeout = 10;    // 10 seconds

            this.UseExceptionScreen = false;
            this.StationControl = true;
            this.WatchDogTimer = 5;    //sec
            this.ModuleWatchDog = 300;  //sec
            // This default is true, yet the reader sets it from whether -nowc is present, so a
            // saved DIOP argument without -nowc reads back as false.
            DisableWallClock = true;

            this.ExceptSleepTime = 1;      //1msec for defualt 
            // This default is false, which makes the builder emit -norestart; the reader sets it
            // back to true only when that switch is missing.
            this.RestartIC = false;         //default no restart
            this.HNCCEnabled = false;       //default not force to connect dcs servers
            this.WaitBetweenPolls = 100;    // if time too short, it will overload cpu and communication
            // Zero suppresses -forceupdate entirely, and the builder also omits any negative
            // value.
            this.ForceUpdate = 0;           //don't force update , default if zero.
            this.LogFileAlwaysOpen = false;
            this.AutoDisconnect = true;     //Default will auto disocnnect if Sem exception reach to maximum
            LowerPriority = false;          //Default not to lower thread priority
        }

        /// <summary>
        /// Gives a default receive timeout value of <c>10</c> seconds.
        /// </summary>
        public int ReceiveTimeout
        {
            get
            {
                return this.semReceiveTimeout;
            }
            set
            {
                this.semReceiveTimeout = value;
            }
        }

        /// <summary>
        /// Gives a default send timeout value of <c>10</c> seconds.
        /// </summary>
        public int SendTimeout
        {
            get
            {
                return this.semSendTimeout;
            }
            set
            {
                this.semSendTimeout = value;
            }
        }

        /// <summary>
        /// Gives a default shutdown time out value of <c>300</c> seconds.
        /// </summary>
        public int ShutdownTimeout
        {
            get
            {
                return this.semShutdownTimeout;
            }
            set
            {
                this.semShutdownTimeout = value;
            }
        }

        /// <summary>
        /// Gives a default debug level of Warning.
        /// </summary>
        public SemAPIDebugLevel DebugLevel
        {
            get
            {
                return this.semDebugLevel;
            }
            set
            {
                this.semDebugLevel = value;
            }
        }
        /// <summary>
        /// Gets or sets dlgp_log1_file_name
        /// </summary>
        public string DLGPLog1FileName
        {
            get
            {
                return this.dlgpLog1FileName;
            }
            set
            {
                this.dlgpLog1FileName = value;
            }
        }

        /// <summary>
        /// Gets or sets dlgp_log2_file_name
        /// </summary>
        public string DLGPLog2FileName
        {
            get
            {
                return this.dlgpLog2FileName;
            }
            set
            {
                this.dlgpLog2FileName = value;
            }
        }

        /// <summary>
        /// Gets or sets diop_log1_file_name
        /// </summary>
        public string DIOPLog1FileName
        {
            get
            {
                return this.diopLog1FileName;
            }
            set
            {
                this.diopLog1FileName = value;
            }
        }

        /// <summary>
        /// Gets or sets diop_log2_file_name
        /// </summary>
        public string DIOPLog2FileName
        {
            get
            {
                return this.diopLog2FileName;
            }
            set
            {
                this.diopLog2FileName = value;
            }
        }

        /// <summary>
        /// Gets or sets log_file_size
        /// </summary>
        public int LogFileSize
        {
            get
            {
                return this.semLogFileSize;
            }
            set
            {
                this.semLogFileSize = value;
            }
        }

        /// <summary>
        /// Gets or sets li_logical
        /// </summary>
        public int LogicalICI
        {
            get
            {
                return this.liLogicalIci;
            }
            set
            {
                this.liLogicalIci = value;
            }
        }

        /// <summary>
        /// Gets or sets sem_time_offset
        /// </summary>
        public int DCSTimeOffset
        {
            get
            {
                return this.semTimeOffset;
            }
            set
            {
                this.semTimeOffset = value;
            }
        }

        /// <summary>
        /// Gets or sets use_dcs_time
        /// </summary>
        public bool UseDcsTime
        {
            get
            {
                return this.useDcsTime;
            }

            set
            {
                this.useDcsTime = value;
            }
        }

        /// <summary>
        /// Gets or sets use_local_time
        /// </summary>
        public bool UseLocalTime
        {
            get
            {
                return this.useLocalTime;
            }
            set
            {
                this.useLocalTime = value;
            }
        }
        /// <summary>
        /// Gets or sets new_times
        /// </summary>
        public bool UnsolNewTimes
        {
            get
            {
                return this.newTimes;
            }
            set
            {
                this.newTimes = value;
            }
        }

        /// <summary>
        /// Gets or sets ici_reconnect_delay
        /// </summary>
        public int ICIReconnectDelay
        {
            get
            {
                return this.iciReconnectDelay;
            }
            set
            {
                this.iciReconnectDelay = value;
            }
        }

        /// <summary>
        /// Gets or sets client_timeout
        /// </summary>
        public int ClientTimeout
        {
            get
            {
                return this.clientTimeout;
            }
            set
            {
                this.clientTimeout = value;
            }
        }

        /// <summary>
        /// Gets or sets max_exception_read
        /// </summary>
        public int MaxExceptionRead
        {
            get
            {
                return this.maxExceptReading;
            }
            set
            {
                this.maxExceptReading = value;
            }
        }

        /// <summary>
        /// Gets or sets time_sync_timeout
        /// </summary>
        public int TimeSyncTimeout
        {
            get
            {
                return this.timeSyncTimeout;
            }
            set
            {
                this.timeSyncTimeout = value;
            }
        }

        /// <summary>
        /// Gets or sets use_exception_screen
        /// </summary>
        public bool UseExceptionScreen
        {
            get
            {
                return this.useExcepScreen;
            }
            set
            {
                this.useExcepScreen = value;
            }
        }

        /// <summary>
        /// Gets or sets station_control
        /// </summary>
        public bool StationControl
        {
            get
            {
                return this.semStationControl;
            }
            set
            {
                this.semStationControl = value;
            }
        }

        /// <summary>
        /// Gets or sets watch_dog_timer
        /// </summary>
        public int WatchDogTimer
        {
            get
            {
                return this.watchDogTimer;
            }
            set
            {
                this.watchDogTimer = value;
            }
        }

        /// <summary>
        /// Gets or sets module_watch_dog
        /// </summary>
        public int ModuleWatchDog
        {
            get
            {
                return this.iciModuleWatchDog;
            }
            set
            {
                this.iciModuleWatchDog = value;
            }
        }

        /// <summary>
        /// Gets or sets disable_wall_clock
        /// </summary>
        public bool DisableWallClock
        {
            get
            {
                return this.semDisableWallClock;
            }
            set
            {
                this.semDisableWallClock = value;
            }
        }

        /// <summary>
        /// Gets or sets except_sleep_time
        /// </summary>
        public int ExceptSleepTime
        {
            get
            {
                return this.semExceptSleepTimePerIteration;
            }
            set
            {
                this.semExceptSleepTimePerIteration = value;
            }
        }

        /// <summary>
        /// Gets or sets whether to restart when no I/O is left
        /// </summary>
        public bool RestartIC
        {
            get
            {
                return this.restartIfNoIo;
            }
            set
            {
                this.restartIfNoIo = value;
            }
        }

        /// <summary>
        /// Gets or sets use_hncc
        /// </summary>
        public bool HNCCEnabled
        {
            get
            {
                return this.semHNCCEnabled;
            }
            set
            {
                this.semHNCCEnabled = value;
            }
        }

        /// <summary>
        /// Gets or sets wait_between_polls
        /// </summary>
        public int WaitBetweenPolls
        {
            get
            {
                return this.sysWaitBtwPolls;
            }
            set
            {
                this.sysWaitBtwPolls = value;
            }
        }

        /// <summary>
        /// Gets or sets force_update
        /// </summary>
        public int ForceUpdate
        {
            get
            {
                return this.semForceUpdate;
            }
            set
            {
                this.semForceUpdate = value;
            }
        }

        /// <summary>
        /// Gets or sets log_file_open
        /// </summary>
        public bool LogFileAlwaysOpen
        {
            get
            {
                return this.semLogFileAlwaysOpen;
            }
            set
            {
                this.semLogFileAlwaysOpen = value;
            }
        }

        public bool AutoDisconnect
        {
            get
            {
                return this.autoDisconnect;
            }
            set
            {
                this.autoDisconnect = value;
            }
        }

        public bool LowerPriority
        {
            get
            {
                return prepareLowerPriority;
            }
            set
            {
                prepareLowerPriority = value;
            }
        }

        /// <summary>
        /// Rebuilds both argument strings from the properties; it needs the DLGP at index 0 and the
        /// DIOP at index 1, or indexing throws.
        /// </summary>
        public override void UpdateExecutableArgument()
        {
            base.UpdateExecutableArgument();

            // update DLGP process argument
            string argument = "";
            // The DIOP service name is taken from Processes[1], so the DIOP process must already
            // exist before this call.
            argument += "-dlgps " + DLGPService;   // dlgp service name			
            argument += " -diops " + this.Processes[1].Service; //diop service name
            // The DLGP is given this workstation's host name for the DIOP, which means both
            // processes are assumed to run on the same host.
            argument += " -diopn " + CimioApi.GetHostName();     // workstation name for diop service name.

            argument += " -rt " + Convert.ToString(ReceiveTimeout); //corresponds to initrto in yokonet
            argument += " -st " + Convert.ToString(SendTimeout); //corresponds to initsto in yokonet
            argument += " -dt " + Convert.ToString(ShutdownTimeout); //corresponds to dmndstr in yokonet

            // The debug level is passed as the numeric value of the enum, so the enum values must
            // match what the helpers expect.
            argument += " -d " + Convert.ToString((int)DebugLevel);

            // Both log names are written only when neither is blank; if just one is set, both are
            // dropped and the helper falls back to its own choice.
            if ((DLGPLog1FileName.Trim() != "") && (DLGPLog2FileName.Trim() != ""))
            {
                argument += " -l1 " + DLGPLog1FileName;    //log file1
                argument += " -l2 " + DLGPLog2FileName;    //log file2
            }

            // The log size is written even when the log names are omitted.
            argument += " -ls " + Convert.ToString(LogFileSize); //log file size

            this.Processes[0].Argument = argument;

            // update DIOP process argument
            argument = "";
            argument += "-ici " + Convert.ToString(LogicalICI); // logical ici#
            argument += " -t " + Convert.ToString(DCSTimeOffset); // time differece with dcs server of this ici

            // -gmtime and -localtime are independent flags, so both or neither can be passed.
            if (UseDcsTime)
            {
                argument += " -gmtime"; //use bailey ici time, don't calcuate local time
            }

            if (UseLocalTime)
            {
                argument += " -localtime";// time stamp by the server.
            }

            if (UnsolNewTimes)
            {
                argument += " -newtimes"; // new time stamp for every exception reading
            }

            // The DIOP receives the same receive and send timeouts as the DLGP; there are no
            // separate settings.
            argument += " -rt " + Convert.ToString(ReceiveTimeout); //corresponds to initrto in yokonet
            argument += " -st " + Convert.ToString(SendTimeout); //corresponds to initsto in yokonet

            argument += " -rd " + Convert.ToString(ICIReconnectDelay);// retry seconds to reconnect ici
            argument += " -ct " + Convert.ToString(ClientTimeout); //disconnect if inactive

            argument += " -xr " + Convert.ToString(MaxExceptionRead); //numer of block to read

            argument += " -diops " + this.Processes[1].Service; // diop service name which is DIOPName
            argument += " -dlgps " + DLGPService;           // dlgp service name that DIOP need to communicate

            argument += " -dlgpn " + CimioApi.GetHostName();     // dlgp serivice running workstation name.

            argument += " -d " + Convert.ToString((int)DebugLevel);

            if ((DIOPLog1FileName.Trim() != "") && (DIOPLog2FileName.Trim() != ""))
            {
                argument += " -l1 " + DIOPLog1FileName;    //log file1
                argument += " -l2 " + DIOPLog2FileName;    //log file2
            }

            argument += " -ls " + Convert.ToString(LogFileSize); // log file size

            argument += " -synct " + Convert.ToString(TimeSyncTimeout); //time sync time

            // A true UseExceptionScreen emits -noexs, and the reader maps -noexs back to true, so
            // the two stay consistent with each other.
            if (UseExceptionScreen)
            {
                argument += " -noexs";
            }

            // The flag is inverted: -nosc appears only when station control is off.
            if (!StationControl)
            {
                argument += " -nosc"; //don't allow station control
            }

            argument += " -wd " + Convert.ToString(WatchDogTimer); // ici watch dog timer

            argument += " -modwd " + Convert.ToString(ModuleWatchDog);//CIMIO Module Watch Dog , defualt is 300 sec

            if (DisableWallClock)
            {
                argument += " -nowc"; //disable send date time change
            }

            argument += " -slpt " + Convert.ToString(ExceptSleepTime); // sleep time per exception iteration

            // The flag is inverted: -norestart appears when RestartIC is false, which is the
            // default.
            if (!RestartIC)
            {
                argument += " -norestart"; //don't retart if no i/o left
            }

            if (HNCCEnabled)
            {
                argument += " -hncc"; // enable hncc
            }

            argument += " -pollwait " + Convert.ToString(WaitBetweenPolls);//wait between poll

            if (ForceUpdate > 0)
            {
                argument += " -forceupdate " + Convert.ToString(ForceUpdate); //force update multiple times
            }

            if (LogFileAlwaysOpen)
            {
                argument += " -aopen"; // log file always open
            }

            // The flag is inverted: -noautodisconnect appears only when auto disconnect is off.
            if (!AutoDisconnect)
            {
                argument += " -noautodisconnect";// turn off diconnect when exception reaches to max
            }
            if(LowerPriority)
            {
                argument += " -lowerpriority";  //Lower the thread priority
            }
            this.Processes[1].Argument = argument;

        }

        public override string GetInterfaceDescription()
        {
            return "CIMIO BAILEY SEMAPI SERVER";
        }

        /// <summary>
        /// Reads the properties back out of the saved arguments, choosing each process by a
        /// substring of its executable name rather than by its index.
        /// </summary>
        protected override void AnalysisArgument()
        {
            List<string> prevArgs;

            for (int idx = 0; idx < Processes.Count; idx++)
            {
                // A lowercase substring match is used, so "cimio_bailey_dlgp.exe" matches in any
                // letter case and with any path.
                if (Processes[idx].Executable.ToLower().Contains("cimio_bailey_dlgp"))
                {
                    // Analysis DLGP process arguments;
                    prevArgs = new List<string>();

                    prevArgs.Add("-dlgps");

                    prevArgs.Add("-diops");

                    prevArgs.Add("-diopn");

                    prevArgs.Add("-rt");

                    prevArgs.Add("-st");

                    prevArgs.Add("-dt");

                    // " -d " includes the spaces so it does not match inside "-dlgps", "-dt" or
                    // "-diops"; the builder always puts a space on both sides of it.
                    prevArgs.Add(" -d ");

                    prevArgs.Add("-l1");

                    prevArgs.Add("-l2");

                    prevArgs.Add("-ls");

                    string strParseResult;

                    // The value after each key runs up to the next known key in prevArgs. A
                    // non-numeric value makes Convert.ToInt32 throw, and that exception is not
                    // caught here.
                    strParseResult = GetArgument("-rt", Processes[idx].Argument, prevArgs).Trim();
                    if (strParseResult.Length > 0)
                    {
                        this.ReceiveTimeout = System.Convert.ToInt32(strParseResult);
                    }

                    strParseResult = GetArgument("-st", Processes[idx].Argument, prevArgs).Trim();
                    if (strParseResult.Length > 0)
                    {
                        this.SendTimeout = System.Convert.ToInt32(strParseResult);
                    }

                    strParseResult = GetArgument("-dt", Processes[idx].Argument, prevArgs).Trim();
                    if (strParseResult.Length > 0)
                    {
                        this.ShutdownTimeout = System.Convert.ToInt32(strParseResult);
                    }

                    strParseResult = GetArgument(" -d ", Processes[idx].Argument, prevArgs).Trim();
                    if (strParseResult.Length > 0)
                    {
                        this.DebugLevel = (SemAPIDebugLevel)System.Convert.ToInt32(strParseResult);
                    }

                    strParseResult = GetArgument("-l1", Processes[idx].Argument, prevArgs).Trim();
                    if (strParseResult.Length > 0)
                    {
                        this.DLGPLog1FileName = strParseResult;
                    }

                    strParseResult = GetArgument("-l2", Processes[idx].Argument, prevArgs).Trim();
                    if (strParseResult.Length > 0)
                    {
                        this.DLGPLog2FileName = strParseResult;
                    }

                    strParseResult = GetArgument("-ls", Processes[idx].Argument, prevArgs).Trim();
                    if (strParseResult.Length > 0)
                    {
                        this.LogFileSize = System.Convert.ToInt32(strParseResult);
                    }
                }
                else if (this.Processes[idx].Executable.ToLower().Contains("cimio_bailey_diop"))
                {
                    // Analysis DIOP process arguments;
                    prevArgs = new List<string>();
                    prevArgs.Add("-ici");

                    prevArgs.Add("-t");

                    prevArgs.Add("-gmtime");

                    prevArgs.Add("-localtime");

                    prevArgs.Add("-newtimes");

                    prevArgs.Add("-rt");

                    prevArgs.Add("-st");

                    prevArgs.Add("-rd");

                    prevArgs.Add("-ct");

                    prevArgs.Add("-xr");

                    prevArgs.Add("-diops");

                    prevArgs.Add("-dlgps");

                    prevArgs.Add("-dlgpn");

                    prevArgs.Add(" -d ");

                    prevArgs.Add("-l1");

                    prevArgs.Add("-l2");

                    prevArgs.Add("-ls");

                    prevArgs.Add("-synct");

                    prevArgs.Add("-noexs");

                    prevArgs.Add("-nosc");

                    prevArgs.Add("-wd");

                    prevArgs.Add("-modwd");

                    prevArgs.Add("-nowc");

                    prevArgs.Add("-slpt");

                    prevArgs.Add("-norestart");

                    prevArgs.Add("-hncc");

                    prevArgs.Add("-pollwait");

                    prevArgs.Add("-forceupdate");

                    prevArgs.Add("-aopen");

                    prevArgs.Add("-noautodisconnect");
                    prevArgs.Add("-lowerpriority");
                    string strParseResult;

                    strParseResult = GetArgument("-ici", Processes[idx].Argument, prevArgs).Trim();
                    if (strParseResult.Length > 0)
                    {
                        this.LogicalICI = System.Convert.ToInt32(strParseResult);
                    }

                    // "-t" is also the start of longer words, so what GetArgument returns here
                    // depends on how it matches keys.
                    strParseResult = GetArgument("-t", Processes[idx].Argument, prevArgs).Trim();
                    if (strParseResult.Length > 0)
                    {
                        this.DCSTimeOffset = System.Convert.ToInt32(strParseResult);
                    }

                    // Boolean switches are detected with Contains on the whole argument string,
                    // not by token, so any longer word that contains a switch also turns it on.
                    UseDcsTime = Processes[idx].Argument.Trim().Contains("-gmtime");

                    UseLocalTime = Processes[idx].Argument.Trim().Contains("-localtime");

                    UnsolNewTimes = Processes[idx].Argument.Trim().Contains("-newtimes");

                    strParseResult = GetArgument("-rd", Processes[idx].Argument, prevArgs).Trim();
                    if (strParseResult.Length > 0)
                    {
                        this.ICIReconnectDelay = System.Convert.ToInt32(strParseResult);
                    }

                    strParseResult = GetArgument("-ct", Processes[idx].Argument, prevArgs).Trim();
                    if (strParseResult.Length > 0)
                    {
                        this.ClientTimeout = System.Convert.ToInt32(strParseResult);
                    }

                    strParseResult = GetArgument("-xr", Processes[idx].Argument, prevArgs).Trim();
                    if (strParseResult.Length > 0)
                    {
                        this.MaxExceptionRead = System.Convert.ToInt32(strParseResult);
                    }

                    strParseResult = GetArgument("-l1", Processes[idx].Argument, prevArgs).Trim();
                    if (strParseResult.Length > 0)
                    {
                        this.DIOPLog1FileName = strParseResult;
                    }

                    strParseResult = GetArgument("-l2", Processes[idx].Argument, prevArgs).Trim();
                    if (strParseResult.Length > 0)
                    {
                        this.DIOPLog2FileName = strParseResult;
                    }

                    strParseResult = GetArgument("-synct", Processes[idx].Argument, prevArgs).Trim();
                    if (strParseResult.Length > 0)
                    {
                        this.TimeSyncTimeout = System.Convert.ToInt32(strParseResult);
                    }

                    // The -noexs switch sets UseExceptionScreen to true, which mirrors how the
                    // builder writes it.
                    this.UseExceptionScreen = Processes[idx].Argument.Trim().Contains("-noexs");

                    StationControl = !Processes[idx].Argument.Trim().Contains("-nosc");

                    strParseResult = GetArgument("-wd", Processes[idx].Argument, prevArgs).Trim();
                    if (strParseResult.Length > 0)
                    {
                        this.WatchDogTimer = System.Convert.ToInt32(strParseResult);
                    }

                    this.DisableWallClock = Processes[idx].Argument.Trim().Contains("-nowc");

                    strParseResult = GetArgument("-slpt", Processes[idx].Argument, prevArgs).Trim();
                    if (strParseResult.Length > 0)
                    {
                        this.ExceptSleepTime = System.Convert.ToInt32(strParseResult);
                    }

                    RestartIC = !Processes[idx].Argument.Trim().Contains("-norestart");

                    HNCCEnabled = Processes[idx].Argument.Trim().Contains("-hncc");

                    strParseResult = GetArgument("-pollwait", Processes[idx].Argument, prevArgs).Trim();
                    if (strParseResult.Length > 0)
                    {
                        this.WaitBetweenPolls = System.Convert.ToInt32(strParseResult);
                    }

                    strParseResult = GetArgument("-forceupdate", Processes[idx].Argument, prevArgs).Trim();
                    if (strParseResult.Length > 0)
                    {
                        this.ForceUpdate = System.Convert.ToInt32(strParseResult);
                    }

                    // obtain module watch dog arg
                    string strModWd = GetArgument("-modwd", Processes[idx].Argument, prevArgs).Trim();
                    try
                    {
                        this.ModuleWatchDog = System.Convert.ToInt32(strModWd);
                    }
                    catch (Exception)
                    {

                    }

                    this.LogFileAlwaysOpen = Processes[idx].Argument.Trim().Contains("-aopen");

                    this.AutoDisconnect = !Processes[idx].Argument.Trim().Contains("-noautodisconnect");

                    this.LowerPriority = Processes[idx].Argument.Trim().Contains("-lowerpriority");
                }
            }
        }

        /// <summary>
        /// Generate two CIMIO SEMAPI process
        /// </summary>
        protected override void GenerateDefaultProcess()
        {
            // Creates the DLGP first and the DIOP second, the index order that
            // UpdateExecutableArgument relies on.
            Processes.Clear();

            CimioProcess pCBSemDLGP;
            CimioProcess pCBSemDIOP;

            // DLGP process
            pCBSemDLGP = new CimioProcess();
            pCBSemDLGP.Name = "CIMIO BAILEY DLGP";
            pCBSemDLGP.Service = DLGPService;
            pCBSemDLGP.Executable = "cimio_bailey_dlgp.exe";
            Processes.Add(pCBSemDLGP);

            //DIOP process
            pCBSemDIOP = new CimioProcess();
            pCBSemDIOP.Name = "CIMIO BAILEY DIOP";
            pCBSemDIOP.Service = DIOPNameFromDLGP(DLGPService);
            pCBSemDIOP.Executable = "cimio_bailey_diop.exe";
            Processes.Add(pCBSemDIOP);
        }

        /// <summary>
        /// The result is the last 11 characters of the DLGP name plus "DIOP", at most 15
        /// characters. For example, "ABCDEFGHIJKLMN" (14 characters) becomes "DEFGHIJKLMNDIOP".
        /// </summary>
        private static String DIOPNameFromDLGP(String dlgp)
        {
            String diop = null;

            //the diop will be used without dlgp, first, take a rear part
            diop = dlgp;
            if (dlgp.Length > 11)
            {
                diop = dlgp.Substring(dlgp.Length - 11); //fixed 11 char.
            }

            diop = diop + "DIOP"; //add "DIOP";

            return diop;
        }
    }
}

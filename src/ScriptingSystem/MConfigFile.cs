/*
 * Wraps a native ConfigFile in one of two ownership modes. The pointer constructor borrows an
 * existing config and never frees it. The parameterless constructor allocates and constructs a new
 * native config and marks it owned. For an owned config, CleanUp runs the native destructor and
 * releases the memory when the finalizer calls Dispose(false). The static constructor borrows the
 * engine's main and module configs, so MainConfig and ModuleConfig are ready on first use of the
 * class.
 */
using System.Runtime.InteropServices;
using static ScriptingSystem.NativeMethods;

namespace ScriptingSystem
{
	public class MConfigFile
	{
        internal unsafe ConfigFile* m_configfile;
        internal bool needToDelete;

		public static MConfigFile MainConfig;
		public static MConfigFile ModuleConfig;

        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsValid()
		{
			unsafe
			{
				return ConfigFile_IsValid(m_configfile);
			}
		}

        public unsafe MConfigFile(ConfigFile* configFile)
        {
            m_configfile = configFile;
            needToDelete = false;
        }

        public unsafe MConfigFile()
        {
            ConfigFile* memory = (ConfigFile*)@new(96u);
            bool constructed = false;
            ConfigFile* configFile;
            // If ConfigFile_Constructor throws, constructed stays false, and the finally block
            // releases the raw block before the exception leaves the constructor.
            try
            {
                if (memory != null)
                {
                    configFile = ConfigFile_Constructor(memory);
                    constructed = true;
                }
                else
                {
                    configFile = null;
                    constructed = true;
                }
            }
            finally
            {
                if (!constructed)
                {
                    delete(memory);
                }
            }
            m_configfile = configFile;
            needToDelete = true;
        }

        private unsafe void CleanUp()
        {
            // Only owned configs are freed; borrowed ones such as MainConfig and ModuleConfig are
            // left alone.
            if (needToDelete)
            {
                ConfigFile* configFile = m_configfile;
                if (configFile != null)
                {
                    ConfigFile_Destructor(configFile);
                    delete(configFile);
                }
            }
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (!disposing)
            {
                this.CleanUp();
            }
        }

        ~MConfigFile()
        {
            Dispose(false);
        }

        static MConfigFile()
        {
            unsafe
            {
                MainConfig = new MConfigFile( Engine_Get()->mainConfig );
                ModuleConfig = new MConfigFile( Engine_Get()->moduleConfig );
            }
        }
    }
}

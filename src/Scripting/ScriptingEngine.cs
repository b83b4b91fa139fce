/*
 * Holds the scripting layer's shared static state and tears it down. DestroyDomain runs in this
 * order: it shuts down LogicCore.s_logicCore, detaches every MActor and MWorld wrapper from its
 * native object, empties both registries, drops the logic core and s_assembly, then forces a
 * collection. Helpers.PrintError is the common error reporter and writes to both the debug output
 * and the console's error stream.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Resources;
using System.Diagnostics;

namespace ScriptingSystem
{
	/// <summary>
	/// This class loads custom assembly code and runs it.
	/// </summary>
	public class ScriptingEngine 
	{
		public static AppDomain       s_appDomain   = null;
		public static string          s_tempPath;
		public static string          s_assemblyFile;
        // Store all the wrappers in cache
        public static Hashtable       s_cache       = new Hashtable();
        public static Hashtable       s_dialogs = new Hashtable();
        public static Hashtable       s_controls = new Hashtable();

        public static ArrayList       s_loadedFiles = new ArrayList();
        public static Assembly        s_assembly    = null;
        public static bool            s_initialized = false;
        public static int             s_dialogIndex = 0;
        public static int             s_controlIndex = 0;
        public static int             s_asmIndex    = 0;

        public static unsafe void DestroyDomain()
        {
            System.Diagnostics.Debug.WriteLine("SSystem:: Destroying the system");

            // Any exception jumps straight to the handler, so a failure in ShutDown leaves the
            // actor and world registries uncleared.
            try
            {
                // Kill The Assembly and all its references
                if (LogicCore.s_logicCore != null)
                    LogicCore.s_logicCore.ShutDown();

                // Only wrapper fields change while enumerating, and each registry is cleared after
                // its loop, because altering a collection mid-enumeration invalidates the
                // enumerator.
                IEnumerator itActor = MActor.s_actors.Values.GetEnumerator();
                while(itActor.MoveNext())
                {
                    if(((MActor)itActor.Current).m_actor != null)
                        ((MActor)itActor.Current).m_actor = null;
                }

                MActor.s_actors.Clear();

                IEnumerator itWorld = MWorld.s_worlds.Values.GetEnumerator();
                while (itWorld.MoveNext())
                {
                    if (((MWorld)itWorld.Current).m_world != null)
                        ((MWorld)itWorld.Current).m_world = null;
                }

                MWorld.s_worlds.Clear();


                // These are cleared after the registries so that the core and assembly are
                // unreachable before the forced collection.
                LogicCore.s_logicCore = null;
                ScriptingEngine.s_assembly = null;

                // Collect garbage
                System.GC.Collect();
            }
            catch (System.Exception ee)
            {
                Helpers.PrintError(ee, "Exception While Destroying the Scripting System");
            }
        }
	}

    public static class Helpers
    {
        // Reports an exception of the scripts with its title
        public static void PrintError(Exception e, string title)
        {
            // Concatenation uses the exception's ToString, so the text carries the type, message
            // and stack trace.
            string text = "SSystem:: " + title + ": " + e;
            Debug.WriteLine(text);
            Console.Error.WriteLine(text);
        }
    }
}

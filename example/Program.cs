using System;
using System.Collections.Generic;
using System.Linq;

namespace Sputnik
{
    /// <summary>
    /// The host's part: indexes the wrappers by Name, keeps the script's variables and calls
    /// wrappers as a script would. Run with a C file and the words to pass to its main.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Every wrapper of the wrapper assembly by its Name. A second wrapper with the same Name
        /// throws here, since Name is the lookup key.
        /// </summary>
        public static readonly Dictionary<string, SPKDLLImport> Wrappers = typeof(DLLImport_tcc_new).Assembly.GetTypes()
            .Where(t => t.IsSubclassOf(typeof(SPKDLLImport)))
            .Select(t => (SPKDLLImport)Activator.CreateInstance(t))
            .ToDictionary(w => w.Name);

        public static readonly STACK Vars = new STACK();

        /// <summary>
        /// Calls the wrapper Name with the named script variables as its arguments and gives
        /// its return value.
        /// </summary>
        public static SV Call(string name, params string[] variables)
        {
            ReturnStruct rs = new ReturnStruct();
            Wrappers[name].Call(rs, variables.Select(v => new Computable(v)).ToList(), Vars, new STACK(), null);
            return rs.Sv;
        }

        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("usage: Example FILE.c [WORD...]");
                return 2;
            }
            Vars["s"] = Call("tcc_new");
            Vars["type"] = new SV(1);
            Vars["path"] = new SV(args[0]);
            Vars["argc"] = new SV(args.Length);
            Vars["argv"] = new SV(new AV(args.Select(a => new SV(a))));
            Call("tcc_set_output_type", "s", "type");
            // tcc prints its own message for a file that does not compile.
            int compiled = (int)Call("tcc_add_file", "s", "path");
            if (compiled == 0)
                Console.WriteLine((int)Call("tcc_run_int", "s", "argc", "argv"));
            Call("tcc_delete", "s");
            return compiled == 0 ? 0 : 1;
        }
    }
}

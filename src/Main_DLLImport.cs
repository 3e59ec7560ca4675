/*
 * Exposes the libtcc compiler library to scripts. Each SPKDLLImport subclass pairs a Cdecl
 * P/Invoke declaration with the Name a script calls and a Call that marshals the arguments. Call
 * reads each argument through GetSv(paramStack).RealSv, casts it to the native type, calls libtcc
 * and stores any result in rs.Sv. The handle that tcc_new returns is the only shared state:
 * scripts pass it as the first argument of every other wrapper and free it with tcc_delete. libtcc
 * expects source to be added before tcc_relocate, and relocation to happen before tcc_get_symbol.
 * Several wrappers bind the one tcc_run export under different names.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using bsn.GoldParser.Parser;

namespace Sputnik
{	
	public static class Main_DLLImport
	{
		public static void Main()
		{
		
		}
	}

    public class DLLImport_tcc_new : SPKDLLImport
    {  
        /// <summary>
        /// Cdecl matches libtcc's C exports, and CharSet.Ansi makes string parameters marshal as
        /// single-byte char pointers. The runtime loads libtcc.dll on the first call of an extern,
        /// so a missing library surfaces as DllNotFoundException from Call, not when the class is
        /// created.
        /// </summary>
        [DllImport("libtcc.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, EntryPoint = "tcc_new")]
        public static extern System.IntPtr  tcc_new();

        /// <summary>
        /// Name is the identifier a script uses for this function. It can differ from the native
        /// EntryPoint, as the tcc_run variants further down show.
        /// </summary>
        public override string Name
        {
            get
            { 
                return "tcc_new";
            }
        }

        /// <summary>
        /// Call gets the evaluated arguments through Params and paramStack and reports its value
        /// through rs. No wrapper in this file reads mystack or myToken. Indexing Params past the
        /// arguments a script supplied throws ArgumentOutOfRangeException before libtcc is reached.
        /// </summary>
        public override void Call(ReturnStruct rs, List<Computable> Params, STACK paramStack, STACK mystack, IToken myToken)
        {
            // The raw handle is stored as an IntPtr, so later wrappers can cast their first
            // argument straight back with (System.IntPtr).
            rs.Sv.SetValueIntPtr(tcc_new());
        }
    }

    public class DLLImport_tcc_delete : SPKDLLImport
    {  
        [DllImport("libtcc.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, EntryPoint = "tcc_delete")]
        public static extern void  tcc_delete(System.IntPtr s);

        public override string Name
        {
            get
            { 
                return "tcc_delete";
            }
        }

        public override void Call(ReturnStruct rs, List<Computable> Params, STACK paramStack, STACK mystack, IToken myToken)
        {
            // libtcc frees the whole compiler state here, so the script's handle dangles
            // afterwards and must not reach any other wrapper. Nothing is written to rs.Sv.
            tcc_delete((System.IntPtr)Params[0].GetSv(paramStack).RealSv);
        }
    }

    public class DLLImport_tcc_set_lib_path : SPKDLLImport
    {  
        [DllImport("libtcc.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, EntryPoint = "tcc_set_lib_path")]
        public static extern void  tcc_set_lib_path(System.IntPtr s, string path);

        public override string Name
        {
            get
            { 
                return "tcc_set_lib_path";
            }
        }

        public override void Call(ReturnStruct rs, List<Computable> Params, STACK paramStack, STACK mystack, IToken myToken)
        {
            // Only the handle and the path are passed. The native call returns nothing, so rs.Sv
            // is not written.
            tcc_set_lib_path((System.IntPtr)Params[0].GetSv(paramStack).RealSv, (string)Params[1].GetSv(paramStack).RealSv);
        }
    }

    public class DLLImport_tcc_set_options : SPKDLLImport
    {  
        [DllImport("libtcc.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, EntryPoint = "tcc_set_options")]
        public static extern int  tcc_set_options(System.IntPtr s, string str);

        public override string Name
        {
            get
            { 
                return "tcc_set_options";
            }
        }

        public override void Call(ReturnStruct rs, List<Computable> Params, STACK paramStack, STACK mystack, IToken myToken)
        {
            // The int that libtcc returns is boxed and handed to DotNet.ObjectToSv, the pattern
            // that every int-returning wrapper below follows. The status is not checked here, so a
            // script sees failures only through this value.
            object __result = tcc_set_options((System.IntPtr)Params[0].GetSv(paramStack).RealSv, (string)Params[1].GetSv(paramStack).RealSv);
            DotNet.ObjectToSv(rs.Sv, __result);
        }
    }

    public class DLLImport_tcc_add_include_path : SPKDLLImport
    {  
        [DllImport("libtcc.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, EntryPoint = "tcc_add_include_path")]
        public static extern int  tcc_add_include_path(System.IntPtr s, string pathname);

        public override string Name
        {
            get
            { 
                return "tcc_add_include_path";
            }
        }

        public override void Call(ReturnStruct rs, List<Computable> Params, STACK paramStack, STACK mystack, IToken myToken)
        {
            // Each call adds one path to this handle's user include search list, and later calls
            // extend that list rather than replacing it.
            object __result = tcc_add_include_path((System.IntPtr)Params[0].GetSv(paramStack).RealSv, (string)Params[1].GetSv(paramStack).RealSv);
            DotNet.ObjectToSv(rs.Sv, __result);
        }
    }

    public class DLLImport_tcc_add_sysinclude_path : SPKDLLImport
    {  
        [DllImport("libtcc.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, EntryPoint = "tcc_add_sysinclude_path")]
        public static extern int  tcc_add_sysinclude_path(System.IntPtr s, string pathname);

        public override string Name
        {
            get
            { 
                return "tcc_add_sysinclude_path";
            }
        }

        public override void Call(ReturnStruct rs, List<Computable> Params, STACK paramStack, STACK mystack, IToken myToken)
        {
            // This has the same shape as tcc_add_include_path. libtcc keeps system include paths
            // apart from the user paths added there.
            object __result = tcc_add_sysinclude_path((System.IntPtr)Params[0].GetSv(paramStack).RealSv, (string)Params[1].GetSv(paramStack).RealSv);
            DotNet.ObjectToSv(rs.Sv, __result);
        }
    }

    public class DLLImport_tcc_define_symbol : SPKDLLImport
    {  
        [DllImport("libtcc.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, EntryPoint = "tcc_define_symbol")]
        public static extern void  tcc_define_symbol(System.IntPtr s, string sym, string value);

        public override string Name
        {
            get
            { 
                return "tcc_define_symbol";
            }
        }

        public override void Call(ReturnStruct rs, List<Computable> Params, STACK paramStack, STACK mystack, IToken myToken)
        {
            // The macro name and its replacement text are both passed as ANSI strings from
            // Params[1] and Params[2]. The native call returns nothing, so rs.Sv is untouched.
            tcc_define_symbol((System.IntPtr)Params[0].GetSv(paramStack).RealSv, (string)Params[1].GetSv(paramStack).RealSv, (string)Params[2].GetSv(paramStack).RealSv);
        }
    }

    public class DLLImport_tcc_undefine_symbol : SPKDLLImport
    {  
        [DllImport("libtcc.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, EntryPoint = "tcc_undefine_symbol")]
        public static extern void  tcc_undefine_symbol(System.IntPtr s, string sym);

        public override string Name
        {
            get
            { 
                return "tcc_undefine_symbol";
            }
        }

        public override void Call(ReturnStruct rs, List<Computable> Params, STACK paramStack, STACK mystack, IToken myToken)
        {
            // Only the macro name is needed to remove a definition from this handle's preprocessor
            // state. rs.Sv is not written.
            tcc_undefine_symbol((System.IntPtr)Params[0].GetSv(paramStack).RealSv, (string)Params[1].GetSv(paramStack).RealSv);
        }
    }

    public class DLLImport_tcc_add_file : SPKDLLImport
    {  
        [DllImport("libtcc.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, EntryPoint = "tcc_add_file")]
        public static extern int  tcc_add_file(System.IntPtr s, string filename);

        public override string Name
        {
            get
            { 
                return "tcc_add_file";
            }
        }

        public override void Call(ReturnStruct rs, List<Computable> Params, STACK paramStack, STACK mystack, IToken myToken)
        {
            // The file is handed to libtcc by name, and libtcc decides from that name how to treat
            // it. Its int status goes to rs.Sv unchecked.
            object __result = tcc_add_file((System.IntPtr)Params[0].GetSv(paramStack).RealSv, (string)Params[1].GetSv(paramStack).RealSv);
            DotNet.ObjectToSv(rs.Sv, __result);
        }
    }

    public class DLLImport_tcc_compile_string : SPKDLLImport
    {  
        [DllImport("libtcc.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, EntryPoint = "tcc_compile_string")]
        public static extern int  tcc_compile_string(System.IntPtr s, string buf);

        public override string Name
        {
            get
            { 
                return "tcc_compile_string";
            }
        }

        public override void Call(ReturnStruct rs, List<Computable> Params, STACK paramStack, STACK mystack, IToken myToken)
        {
            // The whole script string is compiled as one C translation unit into this handle.
            // Source added this way is what tcc_relocate, tcc_get_symbol and the tcc_run wrappers
            // later work on.
            object __result = tcc_compile_string((System.IntPtr)Params[0].GetSv(paramStack).RealSv, (string)Params[1].GetSv(paramStack).RealSv);
            DotNet.ObjectToSv(rs.Sv, __result);
        }
    }

    public class DLLImport_tcc_set_output_type : SPKDLLImport
    {  
        [DllImport("libtcc.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, EntryPoint = "tcc_set_output_type")]
        public static extern int  tcc_set_output_type(System.IntPtr s, int output_type);

        public override string Name
        {
            get
            { 
                return "tcc_set_output_type";
            }
        }

        public override void Call(ReturnStruct rs, List<Computable> Params, STACK paramStack, STACK mystack, IToken myToken)
        {
            // The output type passes through as a plain int with no range check, and libtcc
            // defines which values are valid. libtcc requires this call before any source is
            // compiled into the handle.
            object __result = tcc_set_output_type((System.IntPtr)Params[0].GetSv(paramStack).RealSv, (int)Params[1].GetSv(paramStack).RealSv);
            DotNet.ObjectToSv(rs.Sv, __result);
        }
    }

    public class DLLImport_tcc_add_library_path : SPKDLLImport
    {  
        [DllImport("libtcc.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, EntryPoint = "tcc_add_library_path")]
        public static extern int  tcc_add_library_path(System.IntPtr s, string pathname);

        public override string Name
        {
            get
            { 
                return "tcc_add_library_path";
            }
        }

        public override void Call(ReturnStruct rs, List<Computable> Params, STACK paramStack, STACK mystack, IToken myToken)
        {
            object __result = tcc_add_library_path((System.IntPtr)Params[0].GetSv(paramStack).RealSv, (string)Params[1].GetSv(paramStack).RealSv);
            // This adds one directory for tcc_add_library to search. As elsewhere, the int status
            // is stored without a check.
            DotNet.ObjectToSv(rs.Sv, __result);
        }
    }

    public class DLLImport_tcc_add_library : SPKDLLImport
    {  
        [DllImport("libtcc.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, EntryPoint = "tcc_add_library")]
        public static extern int  tcc_add_library(System.IntPtr s, string libraryname);

        public override string Name
        {
            get
            { 
                return "tcc_add_library";
            }
        }

        public override void Call(ReturnStruct rs, List<Computable> Params, STACK paramStack, STACK mystack, IToken myToken)
        {
            // libtcc resolves the name against the paths set with tcc_add_library_path, so that
            // wrapper has to run first for a library outside the defaults.
            object __result = tcc_add_library((System.IntPtr)Params[0].GetSv(paramStack).RealSv, (string)Params[1].GetSv(paramStack).RealSv);
            DotNet.ObjectToSv(rs.Sv, __result);
        }
    }

    public class DLLImport_tcc_add_symbol : SPKDLLImport
    {  
        [DllImport("libtcc.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, EntryPoint = "tcc_add_symbol")]
        public static extern int  tcc_add_symbol(System.IntPtr s, string name, System.IntPtr val);

        public override string Name
        {
            get
            { 
                return "tcc_add_symbol";
            }
        }

        public override void Call(ReturnStruct rs, List<Computable> Params, STACK paramStack, STACK mystack, IToken myToken)
        {
            // The third argument is the symbol's address and goes through at full pointer width.
            object __result = tcc_add_symbol((System.IntPtr)Params[0].GetSv(paramStack).RealSv, (string)Params[1].GetSv(paramStack).RealSv, (System.IntPtr)Params[2].GetSv(paramStack).RealSv);
            // As in the other int-returning wrappers, the status is boxed and stored without a
            // check.
            DotNet.ObjectToSv(rs.Sv, __result);
        }
    }

    public class DLLImport_tcc_output_file : SPKDLLImport
    {  
        [DllImport("libtcc.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, EntryPoint = "tcc_output_file")]
        public static extern int  tcc_output_file(System.IntPtr s, string filename);

        public override string Name
        {
            get
            { 
                return "tcc_output_file";
            }
        }

        public override void Call(ReturnStruct rs, List<Computable> Params, STACK paramStack, STACK mystack, IToken myToken)
        {
            // libtcc writes the compiled state to the named file in the form chosen earlier by
            // tcc_set_output_type.
            object __result = tcc_output_file((System.IntPtr)Params[0].GetSv(paramStack).RealSv, (string)Params[1].GetSv(paramStack).RealSv);
            DotNet.ObjectToSv(rs.Sv, __result);
        }
    }

    public class DLLImport_tcc_run : SPKDLLImport
    {  
        [DllImport("libtcc.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, EntryPoint = "tcc_run")]
        public static extern int  tcc_run(System.IntPtr s, int argc, System.IntPtr[] argv);

        public override string Name
        {
            get
            { 
                return "tcc_run";
            }
        }

        public override void Call(ReturnStruct rs, List<Computable> Params, STACK paramStack, STACK mystack, IToken myToken)
        {
            // The script string is copied into unmanaged memory by hand rather than marshalled as
            // a string, so the native side receives a writable buffer whose contents can be read
            // back afterwards. main gets it as argv[0] of a pointer table that a null pointer
            // ends. A null script value gives IntPtr.Zero here.
            System.IntPtr buffer = Marshal.StringToHGlobalAnsi((string)Params[2].GetSv(paramStack).RealSv);
            try
            {
                // The handle and argc come from Params[0] and Params[1]. The two-element pointer
                // table is marshalled for the length of the native call only.
                object __result = tcc_run((System.IntPtr)Params[0].GetSv(paramStack).RealSv, (int)Params[1].GetSv(paramStack).RealSv, new System.IntPtr[] { buffer, System.IntPtr.Zero });
                DotNet.ObjectToSv(rs.Sv, __result);
                // PtrToStringAnsi reads up to the first zero byte. So if main stores a zero at
                // index 2 of a script value hello, the value comes back as he. For IntPtr.Zero it
                // returns null. If tcc_run or ObjectToSv throws, this read-back is skipped.
                Params[2].GetSv(paramStack).RealSv.SetValueString(Marshal.PtrToStringAnsi(buffer));
            }
            finally
            {
                // The allocation is owned by this call alone. Nothing keeps the pointer, so it is
                // released as soon as the result and the read-back are done, or a cast has thrown.
                Marshal.FreeHGlobal(buffer);
            }
        }
    }

    public class DLLImport_tcc_runv : SPKDLLImport
    {  
        /// <summary>
        /// This import binds the same tcc_run export for scripts that pass only the state: main
        /// gets argc 0 and an argv that holds only its ending null pointer. The
        /// script-visible name is tcc_runv, so scripts choose a signature by name, not by argument
        /// count.
        /// </summary>
        [DllImport("libtcc.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, EntryPoint = "tcc_run")]
        public static extern int  tcc_run(System.IntPtr s, int argc, System.IntPtr[] argv);

        public override string Name
        {
            get
            { 
                return "tcc_runv";
            }
        }

        public override void Call(ReturnStruct rs, List<Computable> Params, STACK paramStack, STACK mystack, IToken myToken)
        {
            // Only Params[0] is read, so any further script arguments are ignored. main's int
            // result is stored through ObjectToSv.
            object __result = tcc_run((System.IntPtr)Params[0].GetSv(paramStack).RealSv, 0, new System.IntPtr[1]);
            DotNet.ObjectToSv(rs.Sv, __result);
        }
    }

    public class DLLImport_tcc_run_test : SPKDLLImport
    {  
        /// <summary>
        /// This is the tcc_run export again with two script arguments, exposed to scripts as
        /// tcc_run_test: main gets the script's argc and an argv of that many null pointers and the
        /// ending one.
        /// </summary>
        [DllImport("libtcc.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, EntryPoint = "tcc_run")]
        public static extern int  tcc_run(System.IntPtr s, int argc, System.IntPtr[] argv);

        public override string Name
        {
            get
            { 
                return "tcc_run_test";
            }
        }

        public override void Call(ReturnStruct rs, List<Computable> Params, STACK paramStack, STACK mystack, IToken myToken)
        {
            // argc is read once and used for both the count and the array size. An argc of -1
            // gives an empty table. With -2 or lower, or with int.MaxValue where argc + 1 wraps,
            // the size turns negative and OverflowException is thrown before libtcc is called.
            int argc = (int)Params[1].GetSv(paramStack).RealSv;
            object __result = tcc_run((System.IntPtr)Params[0].GetSv(paramStack).RealSv, argc, new System.IntPtr[argc + 1]);
            DotNet.ObjectToSv(rs.Sv, __result);
        }
    }

    public class DLLImport_tcc_run_str : SPKDLLImport
    {  
        [DllImport("libtcc.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, EntryPoint = "tcc_run")]
        public static extern int  tcc_run(System.IntPtr s, int argc, string[] argv);

        public override string Name
        {
            get
            { 
                return "tcc_run_str";
            }
        }

        public override void Call(ReturnStruct rs, List<Computable> Params, STACK paramStack, STACK mystack, IToken myToken)
        {
            // Elements are gathered as managed strings, and marshalling copies each into a
            // temporary ANSI buffer that lives only for the native call. A string array is
            // marshalled in only, so unlike tcc_run, edits that main makes are never copied back.
            List<string> argv = new List<string>();
            AV array = Params[2].GetSv(paramStack).RealSv.GetArray();
            // A script value that is not an array leaves the list empty. The native call then gets
            // a zero-length array, not a null pointer, while argc is still passed through
            // unchanged.
            if (array != null)
                foreach (var each in array.GetHash())
                {
                    // Elements are taken in the order GetHash enumerates them, and that order
                    // decides each string's position in argv.
                    argv.Add((string)each.Value.RealSv);
                }
            // main's int result is stored as its text through SetValueStringRef and not
            // through ObjectToSv as in the integer wrappers.
            rs.Sv.SetValueStringRef(tcc_run((System.IntPtr)Params[0].GetSv(paramStack).RealSv, (int)Params[1].GetSv(paramStack).RealSv, argv.ToArray()).ToString());
        }
    }

    public class DLLImport_tcc_run_int : SPKDLLImport
    {  
        [DllImport("libtcc.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, EntryPoint = "tcc_run")]
        public static extern int  tcc_run(System.IntPtr s, int argc, string[] argv);

        public override string Name
        {
            get
            { 
                return "tcc_run_int";
            }
        }

        public override void Call(ReturnStruct rs, List<Computable> Params, STACK paramStack, STACK mystack, IToken myToken)
        {
            // This is the same argument flattening as in tcc_run_str. Only the type in which
            // main's int result reaches the script differs.
            List<string> argv = new List<string>();
            // The element order and the ANSI copies work as in tcc_run_str.
            AV array = Params[2].GetSv(paramStack).RealSv.GetArray();
            if (array != null)
                foreach (var each in array.GetHash())
                {
                    argv.Add((string)each.Value.RealSv);
                }
            // main's result stays an int when boxed, so the script receives an integer rather than
            // the text that tcc_run_str produces.
            object __result = tcc_run((System.IntPtr)Params[0].GetSv(paramStack).RealSv, (int)Params[1].GetSv(paramStack).RealSv, argv.ToArray());
            DotNet.ObjectToSv(rs.Sv, __result);
        }
    }

    public class DLLImport_tcc_run_float : SPKDLLImport
    {  
        [DllImport("libtcc.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, EntryPoint = "tcc_run")]
        public static extern int  tcc_run(System.IntPtr s, int argc, string[] argv);

        public override string Name
        {
            get
            { 
                return "tcc_run_float";
            }
        }

        public override void Call(ReturnStruct rs, List<Computable> Params, STACK paramStack, STACK mystack, IToken myToken)
        {
            // This is the same argument flattening as the other array-taking tcc_run wrappers.
            // Here main's int result is handed to the script as a float.
            List<string> argv = new List<string>();
            AV array = Params[2].GetSv(paramStack).RealSv.GetArray();
            if (array != null)
                foreach (var each in array.GetHash())
                {
                    argv.Add((string)each.Value.RealSv);
                }
            // Converting an int to float keeps only 24 bits of precision. A main result of
            // 16777217 arrives as 16777216, while results no larger than 16777216 in magnitude
            // stay exact.
            object __result = (float)tcc_run((System.IntPtr)Params[0].GetSv(paramStack).RealSv, (int)Params[1].GetSv(paramStack).RealSv, argv.ToArray());
            DotNet.ObjectToSv(rs.Sv, __result);
        }
    }

    public class DLLImport_tcc_run_double : SPKDLLImport
    {  
        [DllImport("libtcc.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, EntryPoint = "tcc_run")]
        public static extern int  tcc_run(System.IntPtr s, int argc, string[] argv);

        public override string Name
        {
            get
            { 
                return "tcc_run_double";
            }
        }

        public override void Call(ReturnStruct rs, List<Computable> Params, STACK paramStack, STACK mystack, IToken myToken)
        {
            // This is the same argument flattening as the other array-taking tcc_run wrappers.
            // Here main's int result is handed to the script as a double.
            List<string> argv = new List<string>();
            AV array = Params[2].GetSv(paramStack).RealSv.GetArray();
            if (array != null)
                foreach (var each in array.GetHash())
                {
                    argv.Add((string)each.Value.RealSv);
                }
            // A double holds every int exactly, so unlike in the float wrapper no result is
            // rounded: 16777217 stays 16777217.
            object __result = (double)tcc_run((System.IntPtr)Params[0].GetSv(paramStack).RealSv, (int)Params[1].GetSv(paramStack).RealSv, argv.ToArray());
            DotNet.ObjectToSv(rs.Sv, __result);
        }
    }

    public class DLLImport_tcc_get_symbol : SPKDLLImport
    {  
        [DllImport("libtcc.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, EntryPoint = "tcc_get_symbol")]
        public static extern System.IntPtr  tcc_get_symbol(System.IntPtr s, string name);

        public override string Name
        {
            get
            { 
                return "tcc_get_symbol";
            }
        }

        /// <summary>
        /// The name is looked up in this handle, which libtcc expects to have been relocated first.
        /// When libtcc finds no symbol it returns IntPtr.Zero, and PtrToStringAnsi then yields
        /// null.
        /// </summary>
        public override void Call(ReturnStruct rs, List<Computable> Params, STACK paramStack, STACK mystack, IToken myToken)
        {
            // The symbol's address points into memory that libtcc owns, so its text is copied
            // without freeing it, and stored through SetValueStringRef and not through ObjectToSv.
            rs.Sv.SetValueStringRef(Marshal.PtrToStringAnsi(tcc_get_symbol((System.IntPtr)Params[0].GetSv(paramStack).RealSv, (string)Params[1].GetSv(paramStack).RealSv)));
        }
    }

    public class DLLImport_tcc_relocate : SPKDLLImport
    {  
        [DllImport("libtcc.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, EntryPoint = "tcc_relocate")]
        public static extern int  tcc_relocate(System.IntPtr s, int ptr);

        public override string Name
        {
            get
            { 
                return "tcc_relocate";
            }
        }

        public override void Call(ReturnStruct rs, List<Computable> Params, STACK paramStack, STACK mystack, IToken myToken)
        {
            // The second argument travels as a 32-bit int straight from the script. The result is
            // boxed and stored like the other status codes, and tcc_get_symbol depends on this
            // call having been made.
            object __result = tcc_relocate((System.IntPtr)Params[0].GetSv(paramStack).RealSv, (int)Params[1].GetSv(paramStack).RealSv);
            DotNet.ObjectToSv(rs.Sv, __result);
        }
    }
}

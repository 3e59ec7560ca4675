/*
 * Tests each libtcc wrapper by calling it through Program.Call, passing script variables held in
 * the shared Vars table. Helpers put values into Vars with Set, build a fresh compiler state in
 * the variable s with NewState, and compile or run source through the wrappers. Each test leaves
 * its handle in s, so Dispose can delete it and empty Vars for the next test. Assertions read the
 * raw boxed Value, so a wrapper's return type matters as much as its number.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;
using static Sputnik.Program;

namespace Sputnik.Tests
{
    /// <summary>
    /// Calls the wrappers by Name through the example's index on the real libtcc. libtcc keeps
    /// global state, so all of them stay in this one class, whose tests xunit runs one at a time.
    /// </summary>
    public class WrapperTests : IDisposable
    {
        public void Dispose()
        {
            // Runs after every test; each test puts a live state in s, so this frees it, and
            // clearing Vars keeps one test's variables from reaching the next.
            Call("tcc_delete", "s");
            Vars.Clear();
        }

        private static void Set(string variable, object value)
        {
            // Replaces the variable with a fresh SV rather than changing the old one's value.
            Vars[variable] = new SV(value);
        }

        /// <summary>
        /// Deletes the state in s, if any, and puts there a new one with the given output type.
        /// </summary>
        private static void NewState(int type = 1)
        {
            // Deletes any earlier state so only one libtcc state is alive at a time.
            if (Vars.ContainsKey("s"))
                Call("tcc_delete", "s");
            Vars["s"] = Call("tcc_new");
            Set("type", type);
            Call("tcc_set_output_type", "s", "type");
        }

        private static int Compile(string source)
        {
            Set("src", source);
            return (int)Call("tcc_compile_string", "s", "src");
        }

        /// <summary>
        /// Compiles source in a new state and runs it through the named wrapper with s and args.
        /// </summary>
        private static object Run(string name, string source, params string[] args)
        {
            NewState();
            Compile(source);
            // Puts s in front of the given variable names, so every run wrapper gets the state as
            // its first argument.
            return Call(name, new[] { "s" }.Concat(args).ToArray()).Value;
        }

        private static string TempDir()
        {
            return Directory.CreateTempSubdirectory().FullName;
        }

        [Fact]
        public void NewGivesAHandleThatTheOtherWrappersAccept()
        {
            NewState();
            // The handle from tcc_new is an IntPtr, the type the other wrappers cast s to.
            Assert.NotEqual(IntPtr.Zero, (IntPtr)Vars["s"]);
            Assert.Equal(0, Compile("int main(){ return 0; }"));
        }

        [Fact]
        public void ConfigurationReachesThePreprocessor()
        {
            string dir = TempDir();
            foreach (var (folder, header) in new[] { ("lib/include", "LIB 1"), ("inc", "INC 2"), ("sys", "SYS 3") })
            {
                Directory.CreateDirectory(Path.Combine(dir, folder));
                // header[..3] names both the file and the macro: "LIB 1" writes lib.h holding
                // "#define LIB 1".
                File.WriteAllText(Path.Combine(dir, folder, header[..3].ToLower() + ".h"), "#define " + header + "\n");
            }
            Vars["s"] = Call("tcc_new");
            // lib.h sits under lib/include, so the angle include finds it only through the library
            // path set here.
            Set("path", Path.Combine(dir, "lib"));
            Call("tcc_set_lib_path", "s", "path");
            Set("type", 1);
            Call("tcc_set_output_type", "s", "type");
            Set("options", "-DOPT=4");
            Call("tcc_set_options", "s", "options");
            Set("path", Path.Combine(dir, "inc"));
            Assert.Equal(0, (int)Call("tcc_add_include_path", "s", "path"));
            Set("path", Path.Combine(dir, "sys"));
            Assert.Equal(0, (int)Call("tcc_add_sysinclude_path", "s", "path"));
            Set("name", "VAL");
            Set("value", "5");
            Call("tcc_define_symbol", "s", "name", "value");
            Set("name", "GONE");
            // GONE gets a value and is then undefined, so "defined GONE" tests that the undefine
            // took effect.
            Call("tcc_define_symbol", "s", "name", "value");
            Call("tcc_undefine_symbol", "s", "name");
            // The sum holds only if every source of definitions worked: 1 + 2 + 3 + 4 + 5 = 15.
            Assert.Equal(0, Compile("#include <lib.h>\n#include \"inc.h\"\n#include <sys.h>\n"
                + "#if LIB + INC + SYS + OPT + VAL != 15 || defined GONE\n#error configuration lost\n#endif\n"));
        }

        [Fact]
        public void CompileStringAndAddFileBuildOneProgram()
        {
            NewState();
            Assert.Equal(0, Compile("int two(void){ return 2; }"));
            Set("path", Path.Combine(TempDir(), "main.c"));
            File.WriteAllText((string)Vars["path"], "int two(void); int main(){ return two() + 1; }");
            Assert.Equal(0, (int)Call("tcc_add_file", "s", "path"));
            // Both units live in one state, so main links to two and returns 2 + 1 = 3.
            Assert.Equal(3, (int)Call("tcc_runv", "s"));
        }

        [Fact]
        public void SyntaxErrorGivesMinusOne()
        {
            NewState();
            Assert.Equal(-1, Compile("int main( { return 0; }"));
        }

        [Fact]
        public void OutputFileWritesALibraryThatAddLibraryLinks()
        {
            // Type 3 is the one under which tcc_output_file writes the library that the second
            // state links as "twice".
            NewState(3);
            Compile("int twice(int x){ return 2 * x; }");
            Set("path", TempDir());
            Set("file", Path.Combine((string)Vars["path"], "libtwice.so"));
            Assert.Equal(0, (int)Call("tcc_output_file", "s", "file"));
            NewState();
            Set("name", "twice");
            Assert.Equal(0, (int)Call("tcc_add_library_path", "s", "path"));
            Assert.Equal(0, (int)Call("tcc_add_library", "s", "name"));
            Compile("int twice(int); int main(){ return twice(21); }");
            Assert.Equal(42, (int)Call("tcc_runv", "s"));
        }

        [Fact]
        public void RunWrappersHandMainItsArgumentsAndGiveItsValue()
        {
            Set("argc", 2);
            Set("argv", new AV(new[] { new SV("prog"), new SV("A") }));
            // argc is 2 and argv[1][0] is 'A', which is 65, so main returns 2 * 100 + 65 = 265.
            Assert.Equal(265, Run("tcc_run_int", "int main(int argc, char **argv){ return argc * 100 + argv[1][0]; }", "argc", "argv"));
            // Given only s, tcc_runv passes a zero count and a null argv[0], so main takes the 7
            // branch.
            Assert.Equal(7, Run("tcc_runv", "int main(int n, char **argv){ return n || argv[0] ? -1 : 7; }"));
            // With argc 2 and no argv, argv[2] is null and main returns 2 * 4 = 8.
            Assert.Equal(8, Run("tcc_run_test", "int main(int n, char **argv){ return argv[n] ? -1 : n * 4; }", "argc"));
            // The same int result comes back as a string, a float or a double, depending on the
            // wrapper.
            Assert.Equal("3", Run("tcc_run_str", "int main(){ return 3; }", "argc", "argv"));
            Assert.Equal(3f, Run("tcc_run_float", "int main(){ return 3; }", "argc", "argv"));
            Assert.Equal(3.0, Run("tcc_run_double", "int main(){ return 3; }", "argc", "argv"));
            const string writer = "int main(int n, char **argv){ if (!argv[0]) return -1; argv[0][1] = 'X'; return n; }";
            Set("argc", 1);
            Set("buf", "abc");
            Assert.Equal(1, Run("tcc_run", writer, "argc", "buf"));
            // main changes the second character of the buffer, and tcc_run writes that change back
            // into the script variable.
            Assert.Equal("aXc", (string)Vars["buf"]);
            Set("buf", null);
            // A null buffer reaches main as a null argv[0], and the variable stays null.
            Assert.Equal(-1, Run("tcc_run", writer, "argc", "buf"));
            Assert.Null((string)Vars["buf"]);
        }

        [Fact]
        public void AddSymbolBindsAnAddressAndGetSymbolReadsRelocatedText()
        {
            NewState();
            Set("name", "sym");
            Set("address", (IntPtr)0x123456789A);
            Assert.Equal(0, (int)Call("tcc_add_symbol", "s", "name", "address"));
            Compile("extern char sym[]; int main(){ return sym == (char *)0x123456789A; }");
            // main gives 1 only if sym resolves to the very address bound by tcc_add_symbol.
            Assert.Equal(1, (int)Call("tcc_runv", "s"));
            NewState();
            Compile("char msg[] = \"symbol text\";");
            Set("auto", 1);
            Set("name", "msg");
            Assert.Equal(0, (int)Call("tcc_relocate", "s", "auto"));
            // After relocation, tcc_get_symbol reads the bytes at msg's address as text.
            Assert.Equal("symbol text", (string)Call("tcc_get_symbol", "s", "name"));
        }

        [Fact]
        public void BadArgumentsThrowBeforeTheNativeCall()
        {
            NewState();
            // tcc_compile_string needs a second argument, so indexing the missing one throws
            // before libtcc is reached.
            Assert.Throws<ArgumentOutOfRangeException>(() => Call("tcc_compile_string", "s"));
            Set("type", "1");
            // The SV cast unboxes as it stands, so a string where an int is expected throws
            // InvalidCastException.
            Assert.Throws<InvalidCastException>(() => Call("tcc_set_output_type", "s", "type"));
        }
    }
}

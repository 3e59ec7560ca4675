// Stand-in for the script interpreter that hosts the wrappers: only the types and members that
// the wrappers call, plus what a host needs to put a value into an SV and read it back.
using System.Collections.Generic;
using bsn.GoldParser.Parser;

namespace bsn.GoldParser.Parser
{
    /// <summary>
    /// The parser token of the calling script line. The wrappers only pass it through.
    /// </summary>
    public interface IToken
    {
    }
}

namespace Sputnik
{
    /// <summary>
    /// A script value. It holds one object as it is, and the casts unbox that object unchanged,
    /// so a value of another type throws InvalidCastException.
    /// </summary>
    public class SV
    {
        public SV(object value = null)
        {
            Value = value;
        }

        public object Value { get; set; }

        public SV RealSv
        {
            get
            {
                return this;
            }
        }

        public void SetValueIntPtr(System.IntPtr value)
        {
            Value = value;
        }

        public void SetValueString(string value)
        {
            Value = value;
        }

        public void SetValueStringRef(string value)
        {
            Value = value;
        }

        /// <summary>
        /// Gives the array this value holds, or null when it holds anything else.
        /// </summary>
        public AV GetArray()
        {
            return Value as AV;
        }

        public static explicit operator System.IntPtr(SV sv)
        {
            return (System.IntPtr)sv.Value;
        }

        public static explicit operator string(SV sv)
        {
            return (string)sv.Value;
        }

        public static explicit operator int(SV sv)
        {
            return (int)sv.Value;
        }
    }

    /// <summary>
    /// A script array: its elements keyed by index, in order.
    /// </summary>
    public class AV
    {
        private readonly List<SV> items;

        public AV(IEnumerable<SV> items)
        {
            this.items = new List<SV>(items);
        }

        public IEnumerable<KeyValuePair<int, SV>> GetHash()
        {
            for (int i = 0; i < items.Count; i++)
                yield return new KeyValuePair<int, SV>(i, items[i]);
        }
    }

    /// <summary>
    /// The variables of one script scope, by name.
    /// </summary>
    public class STACK : Dictionary<string, SV>
    {
    }

    /// <summary>
    /// One argument of a script call: a variable of the caller's STACK, so a wrapper that writes
    /// to it changes the caller's variable.
    /// </summary>
    public class Computable
    {
        private readonly string variable;

        public Computable(string variable)
        {
            this.variable = variable;
        }

        public SV GetSv(STACK stack)
        {
            return stack[variable];
        }
    }

    public class ReturnStruct
    {
        public SV Sv = new SV();
    }

    public static class DotNet
    {
        /// <summary>
        /// Puts a boxed .NET value into the script value unchanged.
        /// </summary>
        public static void ObjectToSv(SV sv, object value)
        {
            sv.Value = value;
        }
    }

    /// <summary>
    /// Base of every native wrapper. The interpreter finds a wrapper by Name and calls it with the
    /// script's arguments.
    /// </summary>
    public abstract class SPKDLLImport
    {
        public abstract string Name { get; }

        public abstract void Call(ReturnStruct rs, List<Computable> Params, STACK paramStack, STACK mystack, IToken myToken);
    }
}

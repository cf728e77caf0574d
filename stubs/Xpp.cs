// A plain stand-in for the X++ application runtime (the host), which can't be had here:
// only the members that src/ calls, doing real work where a job's result rests on them.
namespace Microsoft.Dynamics.Ax.Xpp
{
    using global::Dynamics.AX.Application;
    using System;
    using System.Collections.Generic;
    using System.Text.RegularExpressions;

    /// <summary>
    /// The kinds of compiled X++ elements.
    /// </summary>
    public enum CompilerElementType
    {
        Class
    }

    /// <summary>
    /// Marks the kind of X++ element a type was compiled from.
    /// </summary>
    public class CompilerTypeAttribute : Attribute
    {
        /// <summary>
        /// Marks the type as compiled from an element of the given kind.
        /// </summary>
        public CompilerTypeAttribute(CompilerElementType elementType)
        {
        }
    }

    /// <summary>
    /// The base of every X++ class.
    /// </summary>
    public class XppObjectBase
    {
        /// <summary>
        /// Gets the identifier of the object's class.
        /// </summary>
        public virtual int handle()
        {
            return 0;
        }
    }

    /// <summary>
    /// When an event handler is called.
    /// </summary>
    public enum XppEventHandlerCalledWhen
    {
        Pre,
        Post
    }

    /// <summary>
    /// A pre or post event handler.
    /// </summary>
    public delegate void XppPrePostDelegate(XppPrePostArgs args);

    /// <summary>
    /// The arguments handed to pre and post event handlers, kept by name.
    /// </summary>
    public class XppPrePostArgs
    {
        private readonly Dictionary<string, object> args = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private XppEventHandlerCalledWhen calledWhen;

        /// <summary>
        /// Creates the arguments for a call on the given object (null for a static method).
        /// </summary>
        public XppPrePostArgs(object instance)
        {
        }

        /// <summary>
        /// Adds the argument of the given name.
        /// </summary>
        public void addArg(string name, object value)
        {
            args.Add(name, value);
        }

        /// <summary>
        /// Gets the argument of the given name.
        /// </summary>
        public object getArg(string name)
        {
            return args[name];
        }

        /// <summary>
        /// Sets the argument of the given name.
        /// </summary>
        public void setArg(string name, object value)
        {
            args[name] = value;
        }

        /// <summary>
        /// Gets when the handler is called.
        /// </summary>
        public XppEventHandlerCalledWhen getCalledWhen()
        {
            return calledWhen;
        }

        /// <summary>
        /// Sets when the handler is called.
        /// </summary>
        public void setCalledWhen(XppEventHandlerCalledWhen value)
        {
            calledWhen = value;
        }
    }

    /// <summary>
    /// A node of a where-expression: its value for a row.
    /// </summary>
    public class xppNode
    {
        internal readonly Func<SysFlighting, object> evaluate;

        internal xppNode(Func<SysFlighting, object> evaluate)
        {
            this.evaluate = evaluate;
        }
    }

    /// <summary>
    /// A constant in a where-expression.
    /// </summary>
    public class valueNode : xppNode
    {
        /// <summary>
        /// Creates the constant.
        /// </summary>
        public valueNode(object value)
            : base(row => value)
        {
        }
    }

    /// <summary>
    /// The functions that the X++ compiler calls.
    /// </summary>
    public static class PredefinedFunctions
    {
        private static readonly Dictionary<string, int> classIds = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        private static int ttsLevel;

        /// <summary>
        /// Gets the class's id, given at its first call and kept for the run.
        /// </summary>
        public static int ClassName2Id(string className)
        {
            if (!classIds.TryGetValue(className, out int id))
            {
                id = classIds.Count + 1;
                classIds.Add(className, id);
            }

            return id;
        }

        /// <summary>
        /// Attaches the where-expression to the buffer's select.
        /// </summary>
        public static void Where(xppNode expression, SysFlighting buffer)
        {
            buffer.where = expression;
        }

        /// <summary>
        /// Builds a binary expression; 18 is equality.
        /// </summary>
        public static xppNode newBinNode(xppNode left, xppNode right, int op)
        {
            if (op != 18)
            {
                throw new NotSupportedException("Operator " + op + " is not in this stand-in.");
            }

            return new xppNode(row => equal(left.evaluate(row), right.evaluate(row)));
        }

        private static bool equal(object a, object b)
        {
            return a is string text ? string.Equals(text, b as string, StringComparison.OrdinalIgnoreCase) : Equals(a, b);
        }

        /// <summary>
        /// Builds an expression that reads a field of the buffer's rows.
        /// </summary>
        public static xppNode newFieldExpr(SysFlighting buffer, int fieldId)
        {
            return new xppNode(row => fieldId == SysFlighting.__k_FlightName_ID ? row.FlightName : throw new NotSupportedException("Field " + fieldId + " is not in this stand-in."));
        }

        /// <summary>
        /// Begins a transaction.
        /// </summary>
        public static void ttsbegin()
        {
            ttsLevel++;
        }

        /// <summary>
        /// Commits a transaction.
        /// </summary>
        public static void ttscommit()
        {
            ttsLevel--;
        }

        /// <summary>
        /// Puts the arguments in place of %1, %2, ... in the format.
        /// </summary>
        public static string strfmt(string format, params object[] args)
        {
            return Regex.Replace(format, "%([1-9])", m => m.Groups[1].Value[0] - '1' < args.Length ? Convert.ToString(args[m.Groups[1].Value[0] - '1']) : m.Value);
        }
    }

    /// <summary>
    /// Keeps the infolog's prefixes while it lives.
    /// </summary>
    public class SetPrefixGuard : IDisposable
    {
        internal static readonly List<string> prefixes = new List<string>();
        private readonly int depth = prefixes.Count;

        /// <summary>
        /// Creates a guard that removes the prefixes pushed through it when disposed.
        /// </summary>
        public static SetPrefixGuard CreateSetPrefixGuard()
        {
            return new SetPrefixGuard();
        }

        /// <summary>
        /// Puts a prefix before the infolog lines that follow.
        /// </summary>
        public void PushPrefix(string prefix)
        {
            prefixes.Add(prefix);
        }

        /// <summary>
        /// Removes the prefixes pushed through this guard.
        /// </summary>
        public void Dispose()
        {
            prefixes.RemoveRange(depth, prefixes.Count - depth);
        }
    }

    /// <summary>
    /// The session's publisher scopes; nothing is kept.
    /// </summary>
    public static class ManagedSessionState
    {
        /// <summary>
        /// Enters a publisher scope.
        /// </summary>
        public static bool EnterPublisherScope(string scope, int id, string publisher)
        {
            return true;
        }

        /// <summary>
        /// Leaves a publisher scope.
        /// </summary>
        public static void LeavePublisherScope(string scope, int id, string publisher)
        {
        }
    }

    /// <summary>
    /// Makes X++ truth values of other types.
    /// </summary>
    public static class TrueFalseHelper
    {
        /// <summary>
        /// A number is true when it is not zero.
        /// </summary>
        public static bool TrueFalse(long value)
        {
            return value != 0;
        }
    }

    /// <summary>
    /// The string sizes of extended data types.
    /// </summary>
    public static class EdtHelper
    {
        private static readonly Dictionary<string, int> sizes = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase) { { "SysFlightName", 100 } };

        /// <summary>
        /// Cuts the value to the string size of the named type.
        /// </summary>
        public static string GetEdtStringTruncated(string value, string edtName)
        {
            int size = sizes[edtName];
            return value.Length > size ? value.Substring(0, size) : value;
        }
    }

    /// <summary>
    /// Objects kept per key for the session.
    /// </summary>
    public static class XppSessionStaticVariableHelper
    {
        private static readonly Dictionary<object, object> session = new Dictionary<object, object>();

        /// <summary>
        /// Gets the key of a type's session variable.
        /// </summary>
        public static object GetKey(long typeHandle, int variable)
        {
            return (typeHandle, variable);
        }

        /// <summary>
        /// Gets the object kept under the key, or null.
        /// </summary>
        public static object GetObjectInSession(object key)
        {
            return session.TryGetValue(key, out object value) ? value : null;
        }

        /// <summary>
        /// Keeps the object under the key.
        /// </summary>
        public static void SetObjectInSession(object key, object value)
        {
            session[key] = value;
        }
    }

    /// <summary>
    /// Prepares X++ types for reflection; nothing to do here.
    /// </summary>
    public static class ReflectionCallHelper
    {
        /// <summary>
        /// Prepares the named type.
        /// </summary>
        public static void InitializeXppType(string typeName)
        {
        }
    }

    /// <summary>
    /// The debugger's view of class extensions; there are none here.
    /// </summary>
    public static class ExtensionClassDebugSupport
    {
        /// <summary>
        /// Gets the extensions on the object.
        /// </summary>
        public static object GetExtensionsOnObject(Type type, object instance)
        {
            return null;
        }
    }
}

namespace Microsoft.Dynamics.AX.XppExecutionTraces
{
    /// <summary>
    /// The runtime's execution trace; nothing is written.
    /// </summary>
    public static class Microsoft_Dynamics_AX_XppExecutionTraces
    {
        /// <summary>
        /// Traces a method's start.
        /// </summary>
        public static void WriteEventXppMethodEnter(string source, string method, uint line)
        {
        }

        /// <summary>
        /// Traces a method's end.
        /// </summary>
        public static void WriteEventXppMethodExit(string source, string method, uint line)
        {
        }
    }
}

using System;


namespace Rendario.Stitching.Types.Logging
{
    /// <summary>
    /// Base class for all Stitching log entries
    /// </summary>
    public abstract class LogEntry
    {
        /// <summary>
        /// start of method entry that was logged
        /// </summary>
        public DateTime TimeStamp { get; private set; }

        /// <summary>
        /// object that had a method called on it
        /// </summary>
        public Object Originator { get; private set; }

        /// <summary>
        /// method name of call 
        /// </summary>
        public String MethodName { get; private set; }

        /// <summary>
        /// Additional external info the calling object sent as to what to log.
        /// </summary>
        public String Info { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="originator">the object doing the logging</param>
        /// <param name="methodName">method calling into the logging</param>
        /// <param name="info">additional information</param>
        protected LogEntry(Object originator, String methodName, String info)
        {
            // Local time at construction, not the time a listener writes the entry.
            TimeStamp = DateTime.Now;
            Originator = originator;
            MethodName = methodName;
            Info = info;
        }

        /// <summary>
        /// combine an object with variable objects in an array
        /// </summary>
        /// <param name="argument"></param>
        /// <param name="arguments"></param>
        /// <returns></returns>
        static public Object[] CombineArguments(Object argument, params Object[] arguments)
        {
            // A null or empty list yields just the single argument. Otherwise argument goes first,
            // so (a, b, c) gives [a, b, c].
            if (arguments == null || arguments.Length == 0)
            {
                return new Object[] { argument };
            }

            Object[] newObjects = new Object[arguments.Length + 1];

            newObjects[0] = argument;

            for (int ii = 0; ii < arguments.Length; ii++)
            {
                newObjects[ii + 1] = arguments[ii];
            }

            return newObjects;
        }
    }

    /// <summary>
    /// Log information for info logging
    /// </summary>
    public class InfoLogEntry : LogEntry
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sourceObject"></param>
        /// <param name="sourceMethod"></param>
        /// <param name="info"></param>
        public InfoLogEntry(object sourceObject, string sourceMethod, string info)
            : base(sourceObject, sourceMethod, info)
        { }

        /// <summary>
        /// Build a new InfoLogEntry with new info.
        /// </summary>
        /// <param name="methodPrototype"></param>
        /// <param name="info"></param>
        public InfoLogEntry(LogEntry methodPrototype, string info)
            : this(methodPrototype.Originator, methodPrototype.MethodName, info)
        { }
    }

    /// <summary>
    /// Log information for method logging
    /// </summary>
    public class MethodLogEntry : LogEntry
    {
        /// <summary>
        /// arguments of method call at trace time
        /// </summary>
        public Object[] Arguments
        {
            get;
            private set;
        }

        /// <summary>
        /// Build and initialize MethodLogEntry
        /// </summary>
        /// <param name="objectBeingCalled">object that had the call made on it.</param>
        /// <param name="methodBeingCalled">method on object that was called.</param>
        /// <param name="arguments">arguments of called method</param>
        public MethodLogEntry(object objectBeingCalled, string methodBeingCalled, params object[] arguments)
            : base(objectBeingCalled, methodBeingCalled, null)
        {
            // Arguments is never null after construction. A null array becomes a one-element array
            // holding null, while an empty params array stays empty. The prototype constructor
            // forwards here, so the same rule applies, and Info is always null for method entries.
            Arguments = arguments;
            if (arguments == null)
            {
                Arguments = new Object[1];
            }
        }

        /// <summary>
        /// Build a new MethodLogEntry with new arguments.
        /// </summary>
        /// <param name="methodPrototype"></param>
        /// <param name="arguments"></param>
        public MethodLogEntry(LogEntry methodPrototype, params object[] arguments)
            :this(methodPrototype.Originator, methodPrototype.MethodName, arguments)
        { }
    }

    /// <summary>
    /// Information about a caught exception.
    /// </summary>
    public class ExceptionLogEntry : LogEntry
    {
        /// <summary>
        /// Exception caught
        /// </summary>
        public Exception Exception
        {
            get;
            private set;
        }

        /// <summary>
        /// Info carries additionalInfo. The base constructor has already run when a null exception
        /// is rejected.
        /// </summary>
        public ExceptionLogEntry(object objectCatchingException, String methodCatchingException, Exception ex, string additionalInfo)
            : base(objectCatchingException, methodCatchingException, additionalInfo)
        {
            if (ex == null)
            {
                throw new ArgumentNullException("ex");
            }

            Exception = ex;
        }

        /// <summary>
        /// Copies only Originator and MethodName from the prototype. TimeStamp is taken anew, and
        /// the prototype's Info is not reused.
        /// </summary>
        public ExceptionLogEntry(LogEntry methodPrototype, Exception ex, string additionalInfo)
            : this(methodPrototype.Originator, methodPrototype.MethodName, ex, additionalInfo)
        { }
    }
    /// <summary>
    /// Information for defining a session logging startup point
    /// </summary>
    public class SessionLogEntry : LogEntry
    {
        /// <summary>
        /// Constructor setting the caller.
        /// </summary>
        /// <param name="sourceObject"></param>
        /// <param name="sourceMethod"></param>
        /// <param name="label"></param>
        public SessionLogEntry(object sourceObject, string sourceMethod, string label)
            :base(sourceObject, sourceMethod, label)
        { }
    }
}

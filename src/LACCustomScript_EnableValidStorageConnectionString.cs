namespace Dynamics.AX.Application
{
    using Microsoft.Dynamics.Ax.Xpp;
    using Microsoft.Dynamics.AX.XppExecutionTraces;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Run script that registers and enables the flight that allows sharing of a valid storage connection string.
    /// </summary>
    [CompilerTypeAttribute(CompilerElementType.Class)]
    public class LACCustomScript_EnableValidStorageConnectionString : XppObjectBase
    {
        /// <summary>
        /// An identifier for the current class.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public static readonly int __k_LACCustomScript_EnableValidStorageConnectionStringId;

        public static XppPrePostDelegate LACCustomScript_EnableValidStorageConnectionStringFuncBeforeMainEvent;

        public static XppPrePostDelegate LACCustomScript_EnableValidStorageConnectionStringFuncAfterMainEvent;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Dictionary<string, Stack<int>> ExtensibleCheckList;

        [System.Diagnostics.DebuggerHidden]
        public LACCustomScript_EnableValidStorageConnectionString()
            : base()
        {
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("xppc", "7.0.0.0")]
        static LACCustomScript_EnableValidStorageConnectionString()
        {
            try
            {
                ReflectionCallHelper.InitializeXppType("LACCustomScript_EnableValidStorageConnectionString");
                __k_LACCustomScript_EnableValidStorageConnectionStringId = PredefinedFunctions.ClassName2Id("LACCustomScript_EnableValidStorageConnectionString");
            }
            catch (Exception _exception)
            {
                throw new ApplicationException("InvalidObjectIDAssignment: No ID could be assigned by runtime", _exception);
            }
        }

        /// <summary>
        /// Gets the identifier of the correspondent class or struct.
        /// </summary>
        /// <returns>
        /// The <c>System.Int32</c> value that represents the class or struct.
        /// </returns>
        public override int handle()
        {
            return __k_LACCustomScript_EnableValidStorageConnectionStringId;
        }

        /// <summary>
        /// Executes the code for the Run Script.
        /// </summary>
        /// <param name = "_args">
        /// The class <c>Args</c> that is to be used as input.
        /// </param>
        [System.Diagnostics.DebuggerHidden]
        public static void main([System.Runtime.InteropServices.InAttribute] Args _args)
        {
            if (LACCustomScript_EnableValidStorageConnectionStringCoCHelper.mainList.Count <= 0)
            {
                LACCustomScript_EnableValidStorageConnectionString.mainInternal(_args);
                return;
            }

            try
            {
                if (LACCustomScript_EnableValidStorageConnectionString.InvokeMainList == null)
                {
                    LACCustomScript_EnableValidStorageConnectionString.InvokeMainList = new Stack<int>();
                }

                LACCustomScript_EnableValidStorageConnectionString.InvokeMainList.Push(0);
                LACCustomScript_EnableValidStorageConnectionString.LACCustomScript_EnableValidStorageConnectionStringCoCHelper.callNextInChain0(null, _args);
            }
            finally
            {
                LACCustomScript_EnableValidStorageConnectionString.InvokeMainList.Pop();
                if (LACCustomScript_EnableValidStorageConnectionString.InvokeMainList.Count <= 0)
                {
                    LACCustomScript_EnableValidStorageConnectionString.InvokeMainList = null;
                }
            }
        }

        /// <summary>
        /// Runs the body of the <c>main</c> method, raising the pre and post events.
        /// </summary>
        public static void mainInternal([System.Runtime.InteropServices.InAttribute] Args _args)
        {
            SetPrefixGuard SetPrefixGuardInstance = SetPrefixGuard.CreateSetPrefixGuard();
            bool ReturnManagedSessionStateScopeFlag = false;
            XppPrePostArgs LACCustomScript_EnableValidStorageConnectionStringHandlerArgs = null;
            try
            {
                try
                {
                    Microsoft_Dynamics_AX_XppExecutionTraces.WriteEventXppMethodEnter("xppSource://Source/LACCustomScript_EnableValidStorageConnectionString\\AxClass_LACCustomScript_EnableValidStorageConnectionString.xpp", "Dynamics.AX.Application.LACCustomScript_EnableValidStorageConnectionString::main", 53u);
                    ReturnManagedSessionStateScopeFlag = ManagedSessionState.EnterPublisherScope("class:LACCustomScript_EnableValidStorageConnectionString.main", 102, "Lasernet");
                    if (LACCustomScript_EnableValidStorageConnectionStringFuncBeforeMainEvent != null || LACCustomScript_EnableValidStorageConnectionStringFuncAfterMainEvent != null)
                    {
                        LACCustomScript_EnableValidStorageConnectionStringHandlerArgs = new XppPrePostArgs(null);
                        if (LACCustomScript_EnableValidStorageConnectionStringFuncBeforeMainEvent != null)
                        {
                            LACCustomScript_EnableValidStorageConnectionStringHandlerArgs.addArg("_args", _args);
                            LACCustomScript_EnableValidStorageConnectionStringFuncBeforeMainEvent(LACCustomScript_EnableValidStorageConnectionStringHandlerArgs);
                            _args = (Args)LACCustomScript_EnableValidStorageConnectionStringHandlerArgs.getArg("_args");
                        }
                    }

                    SetPrefixGuardInstance.PushPrefix("Running custom script: " + "LACCustomScript_EnableValidStorageConnectionString");
                    string name = "EnableSharingOfValidStorageConnectionString";

                    SysFlighting flight = new SysFlighting();
                    flight.Find(flight.__tablehandle());
                    flight.FirstOnly();
                    PredefinedFunctions.Where(PredefinedFunctions.newBinNode(PredefinedFunctions.newFieldExpr(flight, SysFlighting.__k_FlightName_ID),
                        new valueNode(name), 18), flight);
                    flight.EndFind();

                    if (TrueFalseHelper.TrueFalse(flight.RecId))
                    {
                        if (flight.Enabled == NoYes.No)
                        {
                            PredefinedFunctions.ttsbegin();
                            flight.selectForUpdate(true);
                            flight.Enabled = NoYes.Yes;
                            flight.Update();
                            Global.info(PredefinedFunctions.strfmt("Flight (SYSFlighting) feature \"%1\" - Enabled.", name));
                            PredefinedFunctions.ttscommit();
                        }
                        else
                        {
                            Global.info(PredefinedFunctions.strfmt("Flight (SYSFlighting) feature \"%1\" is already enabled.", name));
                        }
                    }
                    else
                    {
                        PredefinedFunctions.ttsbegin();
                        flight.FlightName = EdtHelper.GetEdtStringTruncated(name, "SysFlightName");
                        flight.Enabled = NoYes.Yes;
                        flight.FlightServiceID = 12719367;
                        flight.Insert();
                        Global.info(PredefinedFunctions.strfmt("Flight (SYSFlighting) feature \"%1\" - Registered and enabled.", name));
                        PredefinedFunctions.ttscommit();
                    }
                }
                finally
                {
                    SetPrefixGuardInstance.Dispose();
                }

                if (LACCustomScript_EnableValidStorageConnectionStringFuncAfterMainEvent != null)
                {
                    LACCustomScript_EnableValidStorageConnectionStringHandlerArgs.setArg("_args", _args);
                    LACCustomScript_EnableValidStorageConnectionStringHandlerArgs.setCalledWhen(XppEventHandlerCalledWhen.Post);
                    LACCustomScript_EnableValidStorageConnectionStringFuncAfterMainEvent(LACCustomScript_EnableValidStorageConnectionStringHandlerArgs);
                }
            }
            finally
            {
                Microsoft_Dynamics_AX_XppExecutionTraces.WriteEventXppMethodExit("xppSource://Source/LACCustomScript_EnableValidStorageConnectionString\\AxClass_LACCustomScript_EnableValidStorageConnectionString.xpp", "Dynamics.AX.Application.LACCustomScript_EnableValidStorageConnectionString::main", 53u);
                if (ReturnManagedSessionStateScopeFlag)
                {
                    ManagedSessionState.LeavePublisherScope("class:LACCustomScript_EnableValidStorageConnectionString.main", 102, "Lasernet");
                }
            }
        }

        private Stack<int> extensibleGetCHelp(string cmd)
        {
            Stack<int> RetValue = null;
            if (ExtensibleCheckList == null)
            {
                ExtensibleCheckList = new Dictionary<string, Stack<int>>();
            }

            if (!ExtensibleCheckList.TryGetValue(cmd, out RetValue))
            {
                RetValue = new Stack<int>();
                ExtensibleCheckList.Add(cmd, RetValue);
            }

            return RetValue;
        }

        private void extensibleRemoveCHelp(string cmd)
        {
            ExtensibleCheckList.Remove(cmd);
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xppc", "7.0.0.0")]
        public static Stack<int> InvokeMainList
        {
            get
            {
                return (Stack<int>)XppSessionStaticVariableHelper.GetObjectInSession(XppSessionStaticVariableHelper.GetKey((long)typeof(LACCustomScript_EnableValidStorageConnectionString).TypeHandle.Value, 1));
            }

            set
            {
                XppSessionStaticVariableHelper.SetObjectInSession(XppSessionStaticVariableHelper.GetKey((long)typeof(LACCustomScript_EnableValidStorageConnectionString).TypeHandle.Value, 1), value);
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.RootHidden)]
        internal object __Extensions
        {
            get
            {
                return ExtensionClassDebugSupport.GetExtensionsOnObject(typeof(LACCustomScript_EnableValidStorageConnectionString), this);
            }
        }

        public class LACCustomScript_EnableValidStorageConnectionStringCoCHelper
        {
            /// <summary>
            /// Holds the delegates that wrap the original chain of responsibility.
            /// </summary>
            public static List<SignatureFor_main1> mainList = new List<SignatureFor_main1>(4);

            [System.Diagnostics.DebuggerHidden]
            public static void callNextInChain0(LACCustomScript_EnableValidStorageConnectionString instance, Args arg0)
            {
                Stack<int> LACCustomScript_EnableValidStorageConnectionStringInvokeMainList = LACCustomScript_EnableValidStorageConnectionString.InvokeMainList;
                if (LACCustomScript_EnableValidStorageConnectionStringInvokeMainList != null && mainList != null && LACCustomScript_EnableValidStorageConnectionStringInvokeMainList.Count != 0)
                {
                    int CallNextInChainNext = LACCustomScript_EnableValidStorageConnectionStringInvokeMainList.Peek();
                    if (CallNextInChainNext < mainList.Count)
                    {
                        SignatureFor_main1 CallNextInChainPreHandler = mainList[CallNextInChainNext];
                        LACCustomScript_EnableValidStorageConnectionStringInvokeMainList.Pop();
                        LACCustomScript_EnableValidStorageConnectionStringInvokeMainList.Push(CallNextInChainNext + 1);
                        CallNextInChainPreHandler(arg0);
                        return;
                    }
                }

                LACCustomScript_EnableValidStorageConnectionString.mainInternal(arg0);
            }
        }

        public delegate void SignatureFor_main1(Args p0);
    }
}

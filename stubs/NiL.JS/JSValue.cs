// Stand-in for NiL.JS on Jint: a value, or a variable or property that can be read and assigned.
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using Jint;
using Jint.Native;
using Jint.Native.Object;
using Jint.Runtime.Interop;
using NiL.JS.Core.Functions;

namespace NiL.JS.Core
{
    public class JSValue
    {
        private static readonly ConditionalWeakTable<ClrFunction, MethodProxy> proxies = new ConditionalWeakTable<ClrFunction, MethodProxy>();

        private readonly Engine engine;
        private readonly Func<JsValue> read;
        private readonly Action<JsValue> write;
        private readonly object marshalled;

        internal JSValue(Engine engine, Func<JsValue> read, Action<JsValue> write)
        {
            this.engine = engine;
            this.read = read;
            this.write = write;
        }

        private JSValue(object marshalled)
        {
            this.marshalled = marshalled;
        }

        /// <summary>
        /// Wraps a .NET value; it becomes a script value where it is assigned.
        /// </summary>
        public static JSValue Marshal(object value)
        {
            return new JSValue(value);
        }

        public bool IsNull => read != null && read().IsNull();

        /// <summary>
        /// The .NET side of the value: null for undefined, a string, number or bool, the wrapped
        /// .NET object, a MethodProxy for a .NET function, a Function for a script function, and
        /// the JSValue itself for other script objects.
        /// </summary>
        public object Value
        {
            get
            {
                if (read == null)
                {
                    return marshalled;
                }
                var value = read();
                if (value is ClrFunction clrFunction && proxies.TryGetValue(clrFunction, out var proxy))
                {
                    return proxy;
                }
                if (value is Jint.Native.Function.Function function)
                {
                    return new BaseLibrary.Function(function);
                }
                if (value is ObjectWrapper wrapper)
                {
                    return wrapper.Target;
                }
                if (value is ObjectInstance)
                {
                    return this;
                }
                return value.ToObject();
            }
        }

        public void Assign(JSValue value)
        {
            write(value.ToJint(engine));
        }

        public JSValue GetProperty(string name)
        {
            var owner = read().AsObject();
            return new JSValue(engine, () => owner.Get(name), value => owner.Set(name, value));
        }

        public JSValue DefineProperty(string name)
        {
            var owner = read().AsObject();
            owner.Set(name, JsValue.Undefined);
            return GetProperty(name);
        }

        private JsValue ToJint(Engine target)
        {
            if (read != null)
            {
                return read();
            }
            if (marshalled is Delegate function)
            {
                return ToFunction(target, function);
            }
            return JsValue.FromObject(target, marshalled);
        }

        /// <summary>
        /// A .NET function as the script sees it: object parameters get the argument as a JSValue,
        /// others the argument converted to their type.
        /// </summary>
        private static ClrFunction ToFunction(Engine target, Delegate function)
        {
            var parameters = function.Method.GetParameters();
            var clrFunction = new ClrFunction(target, function.Method.Name, (thisObject, arguments) =>
            {
                var values = new object[parameters.Length];
                for (int i = 0; i < parameters.Length; i++)
                {
                    var argument = i < arguments.Length ? arguments[i] : JsValue.Undefined;
                    values[i] = parameters[i].ParameterType == typeof(object)
                        ? new JSValue(target, () => argument, null)
                        : Convert.ChangeType(argument.ToObject(), parameters[i].ParameterType);
                }
                try
                {
                    var result = function.DynamicInvoke(values);
                    return function.Method.ReturnType == typeof(void) ? JsValue.Undefined : JsValue.FromObject(target, result);
                }
                catch (TargetInvocationException ex)
                {
                    ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                    throw;
                }
            });
            proxies.Add(clrFunction, new MethodProxy());
            return clrFunction;
        }
    }
}

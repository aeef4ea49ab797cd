// Stand-in for NiL.JS on Jint: a global scope, backed by one Jint engine.
using System;
using Jint;
using Jint.Native;
using Jint.Runtime;

namespace NiL.JS.Core
{
    public class Context
    {
        private readonly Engine engine;
        private readonly Module module;

        public Context() : this(null) { }

        internal Context(Module module)
        {
            this.module = module;
            engine = new Engine(options =>
            {
                options.Constraints.StackOverflowGuard = true;
                options.RetainFunctionSourceText(true);
                options.Constraint(new StatementCheck(this));
            });
        }

        internal DateTime? Deadline { get; set; }

        public JSValue DefineVariable(string name)
        {
            return DefineVariable(name, true);
        }

        /// <summary>
        /// The deletable argument is ignored in this stub, so every variable is made the same way,
        /// unlike NiL.JS, where a variable defined with deletable false cannot be removed by
        /// delete.
        /// </summary>
        public JSValue DefineVariable(string name, bool deletable)
        {
            engine.SetValue(name, JsValue.Undefined);
            return GetVariable(name);
        }

        public JSValue GetVariable(string name)
        {
            return new JSValue(engine, () => engine.GetValue(name), value => engine.SetValue(name, value));
        }

        public JSValue Eval(string code)
        {
            try
            {
                var result = engine.Evaluate(code);
                return new JSValue(engine, () => result, null);
            }
            catch (JavaScriptException ex)
            {
                throw new JSException(ex);
            }
        }

        /// <summary>
        /// Checked by Jint before each statement: the time limit of Module.Run and the module's
        /// debugger callback.
        /// </summary>
        private class StatementCheck : Constraint
        {
            private readonly Context context;

            public StatementCheck(Context context)
            {
                this.context = context;
            }

            public override void Check()
            {
                if (context.Deadline < DateTime.UtcNow)
                {
                    throw new TimeoutException();
                }
                context.module?.OnStatement();
            }

            public override void Reset() { }
        }
    }
}

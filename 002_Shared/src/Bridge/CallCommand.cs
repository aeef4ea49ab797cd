/*
 * One parsed bridge call: the group and method names from the URL path, the decoded query values,
 * and the callid as a Guid.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Shared.Bridge
{
    [DebuggerDisplay("CallCommand: {MethodGroupName}.{MethodName}")]
    public class CallCommand
    {
        public string MethodGroupName { get; set; }
        public string MethodName { get; set; }
        public Guid CallId { get; set; }
        public Dictionary<string, string> Parameters { get; set; }
    }
}

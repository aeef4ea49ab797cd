// The page's side of the bridge: carrierApp._bridge.call('Group.Method', {name: value}) makes a
// method call with a fresh call id and answers a promise when the native side calls
// receiveResponse with that id.
(function () {
    var waitingCalls = {};

    function newCallId() {
        return 'xxxxxxxx-xxxx-4xxx-yxxx-xxxxxxxxxxxx'.replace(/[xy]/g, function (c) {
            var r = Math.random() * 16 | 0;
            return (c === 'x' ? r : (r & 0x3 | 0x8)).toString(16);
        });
    }

    window.carrierApp = window.carrierApp || {};
    window.carrierApp._bridge = {
        call: function (method, parameters) {
            var callId = newCallId();
            var url = 'http://methodcall.api/' + method + '?callid=' + callId;
            Object.keys(parameters || {}).forEach(function (name) {
                url += '&' + name + '=' + encodeURIComponent(parameters[name]);
            });
            return new Promise(function (resolve, reject) {
                waitingCalls[callId] = { resolve: resolve, reject: reject };
                window.carrierApp._bridge.send(url);
            });
        },
        receiveResponse: function (callId, result) {
            var call = waitingCalls[callId];
            if (!call) {
                return;
            }
            delete waitingCalls[callId];
            if (result.isError) {
                call.reject(result);
            } else {
                call.resolve(result.payload);
            }
        }
    };
})();

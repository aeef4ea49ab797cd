// Android: the WebView's client takes a navigation to the method-call URL over as the call.
window.carrierApp._bridge.send = function (url) {
    window.location.href = url;
};

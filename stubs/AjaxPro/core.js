// Stand-in for AjaxPro's client script (ajaxpro/core.ashx). A proxy method call
// Type.Method(arg1, ..., callback, context) posts the arguments as JSON with header X-AjaxPro-Method;
// with a callback it is asynchronous and calls callback(res), without one it waits and returns res.
// res: {value, error, request, context}; error is {Message, Type} or null.
var AjaxPro = window.AjaxPro || {};
window.AjaxPro = AjaxPro;

AjaxPro.AjaxClass = function () {};

AjaxPro.AjaxClass.prototype.invoke = function (method, args, extra) {
    var callback = extra.length > 0 && typeof extra[0] == "function" ? extra[0] : null;
    var res = { value: null, error: null, request: null, context: extra.length > 1 ? extra[1] : null };
    var xhr = new XMLHttpRequest();
    res.request = xhr;
    var done = function () {
        try {
            var r = JSON.parse(xhr.responseText);
            res.value = typeof r.value == "undefined" ? null : r.value;
            res.error = r.error || null;
        } catch (e) {
            res.error = { Message: xhr.status + " " + xhr.statusText, Type: "ConnectFailure" };
        }
        return res;
    };
    xhr.open("POST", this.url, callback != null);
    xhr.setRequestHeader("Content-Type", "text/plain; charset=utf-8");
    xhr.setRequestHeader("X-AjaxPro-Method", method);
    if (callback != null) {
        xhr.onreadystatechange = function () {
            if (xhr.readyState == 4) {
                callback(done());
            }
        };
        xhr.send(JSON.stringify(args));
        return xhr;
    }
    xhr.send(JSON.stringify(args));
    return done();
};

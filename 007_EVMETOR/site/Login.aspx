<%@ Page Language="C#" AutoEventWireup="true" Inherits="EVMETOR.ESHOP5.Web.Login" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>登录</title>
    <style>
        body { font-family: sans-serif; background: #f2f4f7; }
        .login { width: 320px; margin: 120px auto; padding: 24px; background: #fff; border: 1px solid #d5dae0; }
        .login label { display: block; margin-top: 12px; }
        .login input[type=text], .login input[type=password] { width: 100%; box-sizing: border-box; padding: 6px; }
        .login button { margin-top: 16px; width: 100%; padding: 8px; }
        #msg { color: #c00; margin-top: 12px; min-height: 1em; }
    </style>
</head>
<body>
    <form id="form1" runat="server">
        <div class="login">
            <h2>后台登录</h2>
            <label for="os_id">操作员</label>
            <input type="text" id="os_id" name="os_id" autocomplete="username" onkeydown="return loginKey(event);" />
            <label for="pwd">密码</label>
            <input type="password" id="pwd" name="pwd" autocomplete="current-password" onkeydown="return loginKey(event);" />
            <button type="button" id="btnLogin" onclick="doLogin();">登录</button>
            <div id="msg"><%= HttpUtility.HtmlEncode(Request.QueryString["error"]) %></div>
        </div>
    </form>
    <script type="text/javascript">
        function showMsg(text) {
            document.getElementById('msg').textContent = text;
        }
        function loginKey(e) {
            if (e.keyCode == 13) { doLogin(); return false; }
            return true;
        }
        // api/Login/Login answers {success, message, data: {statu, message}}; statu 1 = logged in (the answer sets the operator cookie)
        function doLogin() {
            var id = document.getElementById('os_id').value.trim();
            var pwd = document.getElementById('pwd').value;
            if (id == '') { showMsg('请输入操作员'); return; }
            showMsg('');
            var xhr = new XMLHttpRequest();
            xhr.open('POST', '<%= ResolveUrl("~/api/Login/Login") %>', true);
            xhr.setRequestHeader('Content-Type', 'application/json; charset=utf-8');
            xhr.onreadystatechange = function () {
                if (xhr.readyState != 4) return;
                var r = null;
                try { r = JSON.parse(xhr.responseText); } catch (e) { }
                if (r && r.success && r.data && r.data.statu == 1) {
                    window.top.location.href = '<%= ResolveUrl("~/MainPage/MainFrame.aspx") %>';
                } else if (r) {
                    showMsg((r.data && r.data.message) || r.message || '登录失败');
                } else {
                    showMsg('登录失败：' + xhr.status + ' ' + xhr.statusText);
                }
            };
            xhr.send(JSON.stringify({ os_id: id, pwd: pwd }));
        }
    </script>
</body>
</html>

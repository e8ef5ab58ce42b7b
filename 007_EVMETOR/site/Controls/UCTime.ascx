<%@ Control Language="C#" AutoEventWireup="true" Inherits="Controls_UCTime" %>
<table class="uctime" cellpadding="0" cellspacing="0"><tr><td><input type="text" id="txtBeginTime" runat="server" placeholder="yyyy-MM-dd" /></td><td id="tdEnd" runat="server">&nbsp;至&nbsp;<input type="text" id="txtEndTime" runat="server" placeholder="yyyy-MM-dd" /></td></tr></table>

<%@ WebService Language="C#" Class="EVMETOR.ESHOP5.Web.ICService" %>

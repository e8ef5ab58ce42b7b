<%@ WebService Language="C#" Class="UploadService" %>

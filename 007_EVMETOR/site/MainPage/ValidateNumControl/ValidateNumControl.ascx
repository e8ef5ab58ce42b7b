<%@ Control Language="C#" AutoEventWireup="true" Inherits="MainPage_ValidateNumControl_ValidateNumControl" %>

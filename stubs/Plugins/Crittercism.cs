// Stand-in for the Crittercism crash-reporting plug-in (CrittercismAndroid): accepts breadcrumbs, handled
// exceptions and the user name, and reports nothing.
using System;

public static class CrittercismAndroid
{
	public static void LeaveBreadcrumb(string breadcrumb) { }
	public static void LogHandledException(Exception e) { }
	public static void SetUsername(string username) { }
}

// Stand-in for the TouchScript plug-in: ViewHome names only its namespace.
namespace TouchScript.Gestures { }

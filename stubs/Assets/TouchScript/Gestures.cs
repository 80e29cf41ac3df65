// Stand-in for the TouchScript store package: the scripts import these namespaces and use none of
// their members.
namespace TouchScript.Gestures.TransformGestures { }

// Stand-in for the string hiding that the control's own build compiled in as global::b.a.
// It decodes nothing and holds no text of its own: every call returns its argument unchanged.
// A font whose name passes through it is therefore not found, and the system's default font is used.
internal class b
{
	internal static string a(string value)
	{
		return value;
	}
}

// button backgrounds (5 miscButtons sprites per color)
public enum buttonColors
{
	black,
	red,
	green
}

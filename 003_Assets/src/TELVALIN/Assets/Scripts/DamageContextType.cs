public enum DamageContextType
{
	Ignored,
	Evaded,
	Critical,
	Blocked,
}

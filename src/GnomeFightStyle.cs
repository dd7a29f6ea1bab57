/// <summary>
/// Smart is 0, the value of a field of this type left unset.
/// </summary>
public enum GnomeFightStyle {
	Smart, //Runs in, strikes and backs off
	Aggressive, //Closes in and attacks
	Shooter //Holds a middle distance and attacks from there
}

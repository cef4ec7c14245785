/// <summary>
/// A component of a pooled object that is put back in its starting state when the object is reused (Restart)
/// and told when the object goes back to its pool (Shutdown).
/// </summary>
public interface IRecyle
{
	void Restart();

	void Shutdown();
}

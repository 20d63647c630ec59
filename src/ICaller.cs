/// <summary>
/// Lets an implementer be told to abort, receiving the requesting caller as its argument.
/// </summary>
public interface ICaller
{
	void Abort(ICaller caller);
}

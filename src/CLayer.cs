/// <summary>
/// Holds a single string constant, environmentParticles.
/// </summary>
public class CLayer {

	public const string ENVIRONMENT_PARTICLES = "environmentParticles";
}

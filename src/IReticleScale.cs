/// <summary>The crosshair: it widens for a moment on each shot and shows the laser sight's dot
/// instead when a laser is fitted.</summary>
public interface IReticleScale
{
	void Scale();

	void SetLaser(bool val);
}

/*
 * APC controller that adds nothing to BaseVehicleController's behaviour.
 */
namespace Battle_Royale
{
    public class APCController : BaseVehicleController
    {
    }
}

// The car models, one entry a model, with the upgrade level of its engine, brakes and handling
// (1: not upgraded).
public static class VehicleManager
{
	public class Vehicle
	{
		public int engineCurrentUpgradeLevel = 1;
		public int brakeCurrentUpgradeLevel = 1;
		public int handlingCurrentUpgradeLevel = 1;
	}

	public static Vehicle[] vehicleArray = { new Vehicle (), new Vehicle (), new Vehicle (), new Vehicle () };
}

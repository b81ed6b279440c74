/// <summary>
/// Seven read-write properties that implementers must expose: four integers and three strings.
/// </summary>
public interface IProtoHarvestable
{
	int growthTimeSeconds { get; set; }
	int itemCap { get; set; }
	int harvestGrowthRate { get; set; }
	int fastFinishCost { get; set; }
	string lootTableId { get; set; }
	string lootItem { get; set; }
	string collectSound { get; set; }
}

/// <summary>
/// The twenty level-up unlocks, numbered as Progression.progressionUnlock and the unlock item
/// numbers: the ten stereotypes in StereoType order, the five personality conversations, then the
/// general unlocks.
/// </summary>
public enum ProgressionUnlock
{
	Edgy,
	Vintage,
	Hippy,
	Chic,
	Arty,
	Practical,
	Sporty,
	Glam,
	Geek,
	Hipster,
	Polite,
	Rude,
	Modest,
	Snoring,
	Flirty,
	GuiltyPleasures,
	BadHabits,
	KickClients,
	RadioAds,
	ClassifiedJobs
}

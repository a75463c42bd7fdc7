 /// <summary>
 /// Holds one level's fixed settings as public fields: an unlock requirement, a smell quantity and
 /// three star thresholds as floats, a time to beat, lighting choices, a level type, a pre-level
 /// cut and a tutorial, the last five as enums. The constructor copies each argument into its field
 /// unchanged, with no checks or derived values, and the fields stay writable afterwards.
 /// </summary>
 public class LevelStaticData
{
	public LevelName m_eLevelName;
	public float m_StarsToUnlock;
	public float m_SmellQuantity;
	public float m_FirstStarQuantity;
	public float m_SecondStarQuantity;
	public float m_ThirdStarQuantity;
	public float m_TimeToBeat;
	public RuntimeAmbientLights m_RuntimeAmbientLight;
	public BakeAmbientLights m_BakeAmbientLight;
	public LevelType m_LevelType;
	public FeatureCut m_ePreLevelCut;
	public TutorialName m_eTutorialName;

	public LevelStaticData(LevelName eLevelName, float StarsToUnlock, float SmellQuantity, float FirstStarQuantity, float SecondStarQuantity, float ThirdStarQuantity, float TimeToBeat, RuntimeAmbientLights RuntimeAmbientLight, BakeAmbientLights BakeAmbientLight, LevelType LevelType, FeatureCut ePreLevelCut, TutorialName eTutorialName)
	{
		m_eLevelName = eLevelName;
		m_StarsToUnlock = StarsToUnlock;
		m_SmellQuantity = SmellQuantity;
		m_FirstStarQuantity = FirstStarQuantity;
		m_SecondStarQuantity = SecondStarQuantity;
		m_ThirdStarQuantity = ThirdStarQuantity;
		m_TimeToBeat = TimeToBeat;
		m_RuntimeAmbientLight = RuntimeAmbientLight;
		m_BakeAmbientLight = BakeAmbientLight;
		m_LevelType = LevelType;
		m_ePreLevelCut = ePreLevelCut;
		m_eTutorialName = eTutorialName;
	}
}

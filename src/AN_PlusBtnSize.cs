/// <summary>
/// Plus button sizes: small 0, medium 1, tall 2, standard 3.
/// </summary>
public enum AN_PlusBtnSize  {
		SIZE_SMALL  = 0,
		SIZE_MEDIUM  = 1,
		SIZE_TALL  = 2,
		SIZE_STANDARD  = 3
}

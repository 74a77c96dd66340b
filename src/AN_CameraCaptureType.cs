/// <summary>
/// Two capture kinds, with thumbnail as 0 and full-size photo as 1.
/// </summary>
public enum AN_CameraCaptureType  {
		Thumbnail 	 = 0,
		FullSizePhoto  = 1
}

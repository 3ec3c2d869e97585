namespace cfg
{
	public static class MyConfig
	{
		/// <summary>False: the full debug window with its preview screens.</summary>
		public const bool DEBUGWINDOW_LITE = false;
	}
}

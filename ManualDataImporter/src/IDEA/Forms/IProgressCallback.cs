namespace IDEA.Forms
{
	/// <summary>
	/// Hlášení průběhu dlouhé operace (volá se i z jiného vlákna než okna).
	/// </summary>
	public interface IProgressCallback
	{
		/// <summary>Začátek operace s neznámým rozsahem.</summary>
		void Begin ();

		/// <summary>Začátek operace s rozsahem kroků min..max.</summary>
		void Begin (int min, int max);

		/// <summary>Text o právě prováděné činnosti.</summary>
		void SetText (string text);

		/// <summary>Posun na krok value.</summary>
		void StepTo (int value);

		/// <summary>Konec operace; zavře okno s průběhem.</summary>
		void End ();
	}
}

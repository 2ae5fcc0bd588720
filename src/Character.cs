// Character rank grades.
public static class Character
{
    // Letter grades counted from rank 0: F(0), E(1), D(2).
    // D is the last rank that sees no interstitial ad (addon_admob_interstitial: base_rank <= D),
    // so the first ranks (0 to 2) stay free of interstitials; player.Load likewise holds back the
    // igaworks popup until base_rank 2.
    public static class Rank
    {
        /// <summary>
        /// Changing this moves the interstitial gate in both Update and ShowInterstitial together.
        /// </summary>
        public const int D = 2;
    }
}

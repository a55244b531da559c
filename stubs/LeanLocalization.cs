// Stand-in for Lean Localization: no phrase tables exist without scenes, so a phrase translates to its name.
namespace Lean.Localization
{
    public static class LeanLocalization
    {
        public static string GetTranslationText(string name)
        {
            return name;
        }
    }
}

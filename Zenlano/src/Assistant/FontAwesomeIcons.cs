namespace Zenlano.Assistant
{
    /// <summary>Glifos de Font Awesome 5 (MaterialFontFamily) que usa el código.</summary>
    public static class FontAwesomeIcons
    {
        public const string Eye = "\uf06e";
        public const string EyeSlash = "\uf070";
    }
}

namespace Zenlano
{
    /// <summary>Glifos de Font Awesome 5 que usa la XAML con x:Static.</summary>
    public static class MyIconFont
    {
        public const string CircleCheckSample = "\uf058";
        public const string CircleQuestionSample = "\uf059";
    }
}

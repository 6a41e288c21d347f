namespace CynoZa.XamarinForms.Interfaces
{
    /// <summary>
    /// La implementa el BindingContext de una página que recibe datos por QuadatroNavigation.Go.
    /// </summary>
    public interface INavigationServices
    {
        object Parameter { get; set; }
    }
}

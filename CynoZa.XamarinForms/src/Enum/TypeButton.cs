namespace CynoZa.XamarinForms.Enum
{
    /// <summary>
    /// Botones de Dialog.DisplayAlert: los de dos botones piden confirmación, el resto tiene uno.
    /// </summary>
    public enum TypeButton
    {
        Default,
        Ok,
        OnlyOk,
        Only,
        OneButton,
        Accept,
        Aceptar,
        AceptarSimple,
        Message,
        Warning,
        Positive,
        Cancel,
        Yes,
        Refresh,
        AceptarSimpleReintentar,
        OkCancel,
        YesNo,
        SiNo,
        SiCancelar,
        AceptarCancelar
    }
}

/*
 * Joins the menu item template built in MenuItemTemplates.cs into the app's styles: one style that
 * gives every MenuItem that template, with the template's name scope handed to the builder so its
 * PART_ names register there.
 */
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Styling;

public partial class MenuItemTemplates : Styles
{
    public MenuItemTemplates()
    {
        Add(new Style(x => x.OfType<MenuItem>())
        {
            Setters =
            {
                new Setter(Avalonia.Controls.Primitives.TemplatedControl.TemplateProperty,
                    new FuncControlTemplate<MenuItem>((_, scope) => (Control)MenuItemTemplateBuilder.Build(new ScopeProvider(scope)))),
            },
        });
    }

    /// <summary>Hands the template's name scope to the builder.</summary>
    private sealed class ScopeProvider(INameScope scope) : IServiceProvider
    {
        public object? GetService(Type serviceType) => serviceType == typeof(INameScope) ? scope : null;
    }
}

/*
 * Tells whether any published directive forbids an item, matching by asset name.
 */
using System.Linq;

public class Directives : BehaviourSingleton<Directives>
{
    public ObservableList<Directive> publishedDirectives = new ObservableList<Directive>();

    public bool IsItemForbidden(InventoryItemBase item)
    {
        // Names are compared, not references, so a cloned item matches its template.
        return publishedDirectives.Any(d => d.ForbiddenObjects.Any(o => o.Object.name == item.name));
    }
}

// Stands in for the host program's option property bag (PropertyBag of
// NationalInstruments.SignalExpress.Shared). The module only keeps it in a GCHandle; the converter
// type names that OptionsDlgGetConverterName hands out name host classes that nothing here loads.
namespace NationalInstruments.SignalExpress.Shared
{
    public class PropertyBag
    {
    }
}

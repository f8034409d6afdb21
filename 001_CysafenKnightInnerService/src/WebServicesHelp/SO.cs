/*
 * Declares class SO, which has no fields, methods or behaviour.
 */
namespace Cysafen.Knight.WebServicesHelp
{
    public class SO
    {
    }
}

/*
 * Holds a single process-wide static flag that starts false.
 */
namespace IxdaVik
{
    public class IxdaVikBaseClass
    {
        public static bool IsXmlValid = false;
    }
}

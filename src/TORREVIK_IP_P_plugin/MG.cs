/*
 * Declares an empty public class with a do-nothing parameterless constructor.
 */
namespace TORREVIK_IP_P_plugin
{
    public class MG
    {
        public MG()
        {
        }
    }
}

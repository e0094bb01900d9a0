/*
 * Holds an empty class whose constructor does nothing.
 */
namespace PmxEditor
{
    class PmxUpdateManager
    {

        public PmxUpdateManager()
        { 
        
        
        }

    }
}

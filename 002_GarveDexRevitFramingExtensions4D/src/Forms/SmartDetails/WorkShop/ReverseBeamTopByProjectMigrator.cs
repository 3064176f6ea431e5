/*
 * Clears ReverseBeam flags on a configuration's rules. For brace placement configurations, only
 * rules whose connection type is an LT join are cleared. For every other category, every rule with
 * ReverseBeam set is cleared. A null configuration is skipped and exceptions are swallowed.
 */
using System.Linq;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using GarveDex.CollectionExtensions;

namespace GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    public class ReverseBeamTopByProjectMigrator
    {
        public void Migrate(SmartDetailsConfiguration config)
        {
        
            try
            {
                if(config != null)
                {
                    // Rules are collected once, and the method returns early when none has
                    // ReverseBeam set.
                    var reversableRules = config.GetAllConfigRules().Where(rule => rule.DetailSettings.ReverseBeam).ToList();

                    // IF THERE IS NO RULE WITH TOP REVERSE, RETURN
                    if(!reversableRules.Any()) return;

                    // The else-if condition is the exact complement of this test, so every
                    // configuration takes one branch.
                    if(config.GetBuiltInCategoryOfConfiguration() != Autodesk.Revit.DB.BuiltInCategory.OST_BracePlacement)
                        reversableRules.ForEach(rule =>
                        {
                            rule.DetailSettings.ReverseBeam = false;
                        });
 
                    else if(config.GetBuiltInCategoryOfConfiguration() == Autodesk.Revit.DB.BuiltInCategory.OST_BracePlacement)
                        reversableRules.Where(rule => rule.ConnTypeSettings.ConnectionType.IsLtJoins())
                            .ForEachExt(rule => rule.DetailSettings.ReverseBeam = false);
                }

            }
            catch
            {
                
            }
        
        }
    }
}

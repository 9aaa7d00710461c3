/*
 * Contract for types that expose a HelpTopic through a read-only property.
 */
using QuabeNix.Help;

namespace QuabeNix.ZALVOTODeploy.Packages;

internal interface IHelpTopicProvider
{
    HelpTopic HelpTopic { get; }
}

/*
 * Asks the user in the active AutoCAD document for an insertion point and moves the given block
 * reference there. Only the position is set. A cancelled or failed prompt returns false and leaves
 * the position unchanged.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;

namespace LandaTo.Core.Jigs
{
    public static class BlockMovingRotating
    {
        public static bool Jig(BlockReference blockReference)
        {
            var editor = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Editor;
            var pointResult = editor.GetPoint("\nSelect insertion point: ");
            if (pointResult.Status != PromptStatus.OK)
                return false;

            blockReference.Position = pointResult.Value;
            return true;
        }
    }
}

/*
 * Extension helpers that wrap the collections of MATRIXDATALib, TEMPLATESLib, MASSDATALib and
 * TRANSFORMSLib behind one-based plate, well and layout numbers. Endpoint reads go through
 * GetMatrixDataCollection, which walks Plates to the requested plate, then GetCommonMatrixData,
 * which turns a zero-based matrix index into the one-based Item argument, then
 * GetWellDataEnumerator, which returns an enumerator already on the first well. The template
 * helpers count and scan plate layouts for well types and their group counts. No state is kept
 * between calls, so every call walks the underlying collections again.
 */
namespace MantaNet.MantaAccess
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Runtime.CompilerServices;

    internal static class Extensions
    {
        #region MATRIXDATALib

        /// <summary>
        /// Counts plates by enumerating Plates, and returns 0 when Plates is not an IEnumerable.
        /// </summary>
        internal static int GetNumPlates(this MATRIXDATALib.PlatesData platesData)
        {
            int iPlates = 0;
            if (platesData.Plates is System.Collections.IEnumerable plates)
            {
                foreach (var plate in plates)
                {
                    iPlates++;
                }
            }

            return iPlates;
        }

        /// <summary>
        /// The count comes from plate 1's collection only, and GetMatrixDataCollection throws
        /// ApplicationException when there is no plate 1.
        /// </summary>
        internal static int GetNumMatrices(this MATRIXDATALib.PlatesData platesData)
        {
            var mdc = platesData.GetMatrixDataCollection(1);
            return mdc.Count;
        }

        /// <summary>
        /// All three numbers are one-based. The matrix number is lowered by one here because
        /// GetCommonMatrixData adds it back.
        /// </summary>
        internal static double GetEndpointValue(this MATRIXDATALib.PlatesData platesData, int iPlateNum, int iMatrixNum, int iWellNum)
        {
            Debug.Assert(iPlateNum > 0);
            Debug.Assert(iMatrixNum > 0);
            Debug.Assert(iWellNum > 0); // =1 based well numbering system
            var mdc = platesData.GetMatrixDataCollection(iPlateNum);
            var cmd = mdc.GetCommonMatrixData(iMatrixNum - 1);
            var wellEnum = cmd.GetWellDataEnumerator();
            // The enumerator already sits on well 1, so it moves iWellNum - 1 times; for example,
            // iWellNum 3 gives two MoveNext calls and reads the third well.
            for (int iWell = 1; iWell < iWellNum; iWell++)
            {
                wellEnum.MoveNext();
            }

            var wd = wellEnum.Current as MATRIXDATALib.IEndpointWellData;
            return wd.Reading;
        }

        /// <summary>
        /// Reads the first numWells wells, in enumeration order, into a zero-based array, going
        /// through the same plate and matrix lookup as GetEndpointValue.
        /// </summary>
        internal static double[] GetEndpointValues(this MATRIXDATALib.PlatesData platesData, int iPlateNum, int iMatrixNum, int numWells)
        {
            Debug.Assert(iPlateNum > 0);
            Debug.Assert(iMatrixNum > 0);
            var values = new double[numWells];
            var mdc = platesData.GetMatrixDataCollection(iPlateNum);
            var cmd = mdc.GetCommonMatrixData(iMatrixNum - 1);
            var wellEnum = cmd.GetWellDataEnumerator();
            int i = 0;
            // The first value comes from the enumerator's current position, so the loop below
            // needs only numWells - 1 moves; for numWells 4, it stores values[0] and then moves
            // three times.
            values[i++] = (wellEnum.Current as MATRIXDATALib.IEndpointWellData).Reading;
            for (int izWell = 1; izWell < numWells; izWell++)
            {
                // One-based index for enumerator
                wellEnum.MoveNext();
                values[i++] = (wellEnum.Current as MATRIXDATALib.IEndpointWellData).Reading;
            }

            return values;
        }

        /// <summary>
        /// Performs a linear search over the MDC each time this is called
        /// </summary>
        internal static MATRIXDATALib.MatrixDataCollection GetMatrixDataCollection(this MATRIXDATALib.PlatesData platesData, int iPlateNum)
        {
            // Plates are counted from 1, so iPlateNum 2 returns the second item enumerated. If
            // Plates is not enumerable or holds fewer items, the method throws
            // ApplicationException.
            Debug.Assert(iPlateNum > 0);
            int iPlates = 0;
            var plates = platesData.Plates as System.Collections.IEnumerable;
            if (plates != null)
            {
                foreach (var plate in plates)
                {
                    ++iPlates;
                    if (iPlateNum == iPlates)
                    {
                        return plate as MATRIXDATALib.MatrixDataCollection;
                    }
                }
            }

            throw new ApplicationException(string.Concat("PlateNumber: ", iPlateNum, " not found"));
        }

        /// <summary>
        /// Takes a zero-based matrix index. An empty collection is rejected with
        /// InvalidProgramException before the range is checked.
        /// </summary>
        internal static MATRIXDATALib.ICommonMatrixData GetCommonMatrixData(this MATRIXDATALib.IMatrixDataCollection mdc, int izMatrixNum)
        {
            Debug.Assert(mdc != null);
            Debug.Assert(izMatrixNum >= 0);
            
            if (mdc.Count == 0)
            {
                throw new InvalidProgramException(
                    "There are no matrices in this IMatrixDataCollection (this can happen if the specified matrix number is a calculated matrix but there are no transforms or no transforms which create matrix results)");
            }
            
            Debug.Assert(izMatrixNum < mdc.Count);
            // Item is given the one-based form of the index, so izMatrixNum 0 reads Item(1).
            var cmd = mdc.Item(izMatrixNum + 1) as MATRIXDATALib.ICommonMatrixData;
            Debug.Assert(cmd != null);
            return cmd;
        }

        /// <summary>
        /// Resets the enumerator and moves it once, so callers can read Current as the first well
        /// before any MoveNext of their own.
        /// </summary>
        internal static IEnumerator GetWellDataEnumerator(this MATRIXDATALib.ICommonMatrixData cmd)
        {
            Debug.Assert(cmd != null);

            var wells = cmd.Wells as System.Collections.IEnumerable;
            Debug.Assert(wells != null);
            var enumerator = wells.GetEnumerator();
            Debug.Assert(enumerator != null);
            enumerator.Reset();
            enumerator.MoveNext();
            return enumerator;
        }

        /// <summary>
        /// Positions the cycles enumerator the same way as GetWellDataEnumerator, with Current
        /// already on the first cycle.
        /// </summary>
        internal static IEnumerator GetKineticCyclesDataEnumerator(this MATRIXDATALib.IKineticWellData kwd)
        {
            Debug.Assert(kwd != null);

            var wells = kwd.Cycles as System.Collections.IEnumerable;
            Debug.Assert(wells != null);
            var enumerator = wells.GetEnumerator();
            Debug.Assert(enumerator != null);
            enumerator.Reset();
            enumerator.MoveNext();
            return enumerator;
        }

        #endregion

        #region TemplateFile

        /// <summary>
        /// GetNumPlatesPlateLayoutToRead()
        /// </summary>
        internal static int GetNumPlatesPlateLayoutToRead(this TEMPLATESLib.Template template)
        {
            // A template file can hold several plate layouts, and the plates hold the assay's wells.
            var pTemplateFilePlate = template.PlateLayoutsToRead as TEMPLATESLib.PlateLayouts;
            Debug.Assert(pTemplateFilePlate != null);
            return pTemplateFilePlate.Count;
        }

        /// <summary>
        /// GetPlateLayoutToRead()
        /// </summary>
        /// <param name="iPlateNum">One based plate layout number</param>
        internal static TEMPLATESLib.PlateLayout GetPlateLayoutToRead(this TEMPLATESLib.Template template, int iPlateNum)
        {
            // The one-based plate number is passed to Item unchanged.
            Debug.Assert(iPlateNum > 0);
            var pTemplateFilePlates = template.PlateLayoutsToRead as TEMPLATESLib.PlateLayouts;
            Debug.Assert(iPlateNum <= pTemplateFilePlates.Count);

            return pTemplateFilePlates.Item(iPlateNum) as TEMPLATESLib.PlateLayout;
        }

        /// <summary>
        /// Stops at the first read plate that has at least one group of the type. It returns false
        /// when no read plate uses the type.
        /// </summary>
        internal static bool IsTypeUsedOnAnyReadPlate(this TEMPLATESLib.Template template, int iTypeID)
        {
            var plates = template.PlateLayoutsToRead as System.Collections.IEnumerable;
            foreach (TEMPLATESLib.PlateLayout plate in plates)
            {
                if (plate.get_DetailGroupsOfWellType(iTypeID) > 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// CreateListOfUsedGroups()
        /// </summary>
        /// <param name="bAllPlates">Check for all plates or just the first.</param>
        internal static void CreateListOfUsedGroups(this TEMPLATESLib.Template template, ref List<int> listOfUsedGroups, bool bAllPlates)
        {
            // The counts list is built and then dropped. listOfUsedGroups is added to, not
            // cleared, so types the caller already put in it stay and are not added again.
            var listOfCounts = new List<int>();
            template.CreateListsOfUsedGroupsAndCounts(ref listOfUsedGroups, ref listOfCounts, bAllPlates);
        }

        /// <summary>
        /// Scans the plate layouts of the given template and creates two lists.
        /// The first lists every well type used in the template
        /// that is initially visible (at least one configured well on at least one plate)
        /// The second holds the number of wells for the matching entry in listOfUsedGroups
        /// 
        /// This routine is dangerous when the template is out of date. The template is mutable; the scanning functions (calculations) provided elsewhere should be used
        /// </summary>
        /// <param name="template">The template to scan the plate layouts from.</param>
        /// <param name="bAllPlates">Either scan all plates, or, just the first one.</param>
        internal static void CreateListsOfUsedGroupsAndCounts(this TEMPLATESLib.Template template, ref List<int> listOfUsedGroups, ref List<int> listOfCounts, bool bAllPlates)
        {
            // Outer loop is over the selected well types and inner loop over
            // template.PlateLayouts. A new type adds its entry to both lists together, which keeps
            // them index-aligned. For example, with bAllPlates true, type 7 having 2 groups on
            // plate 1 and 3 on plate 2 gives listOfUsedGroups [7] and listOfCounts [5].
            var vSelectedWellTypes = template.SelectedWellTypes as object[];

            // Visible means at least one configured well on at least one visible plate
            // Scan available well types
            foreach (var selectedWellType in vSelectedWellTypes)
            {
                // Each selected well type has to be a boxed int, since .Value on a null conversion
                // throws.
                int iCurWellType = (selectedWellType as int?).Value;
                var pTemplateFilePlates = template.PlateLayouts;

                // Scan plates
                foreach (TEMPLATESLib.PlateLayout pTemplateFilePlate in pTemplateFilePlates)
                {
                    // 'pTemplateFilePlate' represents one visible plate in template
                    int iCount = pTemplateFilePlate.get_DetailGroupsOfWellType(iCurWellType);
                    if (iCount > 0)
                    {
                        if (listOfUsedGroups.Contains(iCurWellType) == false)
                        {
                            listOfUsedGroups.Add(iCurWellType);
                            listOfCounts.Add(iCount);
                        }
                        else
                        {
                            Debug.Assert(bAllPlates);
                            Debug.Assert(listOfCounts.Count == listOfUsedGroups.Count);

                            // A type already in the list has this plate's count added to its
                            // existing entry, found at the same index in listOfCounts.
                            int i = listOfUsedGroups.IndexOf(iCurWellType);
                            Debug.Assert(i >= 0);
                            Debug.Assert(i < listOfCounts.Count);
                            listOfCounts[i] = listOfCounts[i] + iCount;
                        }
                    }

                    // In single-plate mode the loop leaves after the first plate, whether or not
                    // that plate used the type.
                    if (!bAllPlates)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// GetNumGroupsOnAllPlates()
        /// </summary>
        internal static int GetNumGroupsOnAllPlates(this TEMPLATESLib.Template template, int iTypeID)
        {
            // Total groups on all plates
            int iTotalForType = 0;
            int iCount;

            // Scan plates
            int iPlateNum = template.GetNumPlatesPlateLayoutToRead();
            Debug.Assert(iPlateNum > 0);

            // Like template.NumPlates
            for (int iPlate = 1; iPlate <= iPlateNum; iPlate++)
            {
                // 'pTemplateFilePlate' represents one visible plate in template
                var pTemplateFilePlate = template.GetPlateLayoutToRead(iPlate);

                iCount = pTemplateFilePlate.get_DetailGroupsOfWellType(iTypeID);
                // Only positive counts are added, so a zero or negative result from a plate leaves
                // the total unchanged.
                if (iCount > 0)
                {
                    iTotalForType = iTotalForType + iCount;
                }
            }

            return iTotalForType;
        }

        internal static TEMPLATESLib.WellType GetWellTypeByIndex(this TEMPLATESLib.WellTypesManager wtm, int iWellType)
        {
            Debug.Assert(wtm != null);
            // When the lookup does not give a WellType, debug builds stop at the assert and
            // release builds throw ApplicationException naming the index.
            var cWellType = wtm.WellTypes.GetByIndex(iWellType) as TEMPLATESLib.WellType;
            Debug.Assert(cWellType != null);
            if (cWellType == null)
            {
                throw new ApplicationException("WellType with index: " + iWellType + " not found");
            }

            return cWellType;
        }

        #endregion

        internal static TRANSFORMSLib.TransformManager GetTransformManager(this MASSDATALib.AssayResultVersion arv)
        {
            // Reaches the transform manager through the result version's assay protocol.
            return (arv.AssayProtocol as MASSDATALib.AssayProtocol).TransformManager as TRANSFORMSLib.TransformManager;
        }

        /// <summary>
        /// Returns the configured transforms of the manager that GetTransformManager finds.
        /// </summary>
        internal static TRANSFORMSLib.TransformCollection GetConfiguredTransforms(this MASSDATALib.AssayResultVersion arv)
        {
            return arv.GetTransformManager().Configured as TRANSFORMSLib.TransformCollection;
        }

        /// <summary>
        /// Lazily yields the detail well group for each position from 1 to Count, and Count is read
        /// again on each step.
        /// </summary>
        internal static IEnumerable<long> GetGroupNums(this TEMPLATESLib.PlateLayout plateLayout)
        {
            for (int i = 1; i <= plateLayout.Count; ++i)
            {
                yield return plateLayout.get_DetailWellGroup(i);
            }
        }

        /// <summary>
        /// Walks the same positions as GetGroupNums, so the two sequences line up item by item.
        /// </summary>
        internal static IEnumerable<long> GetGroupTypes(this TEMPLATESLib.PlateLayout plateLayout)
        {
            for (int i = 1; i <= plateLayout.Count; ++i)
            {
                yield return plateLayout.get_DetailWellType(i);
            }
        }
    }
}

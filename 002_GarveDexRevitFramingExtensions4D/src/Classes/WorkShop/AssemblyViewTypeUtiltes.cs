/*
 * Sorts RevitAssemblyViewType values into groups: section, schedule and flippable views, plus
 * top-, left- and front-based views, each split by the side it looks from. It also maps each view
 * type to a transform derived from the assembly's gizmo transform. The ByFrameHost variants read
 * GLOBAL_STATE.FRAME_HOST_TYPE; for BottomPlate they test the group in their name, and for any
 * other host they test the top group where the name says front and the front group where it says
 * top. IsSheetingView combines the host type with a frame layer type.
 */
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model;
using GarveDex.Geometry;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop;

    public static class AssemblyViewTypeUtiltes
    {
		/// <summary>
		/// For BottomPlate, sheathing or paneling layers count in plan detail, Top, Front and Back,
		/// and other layers count in Top or plan detail. For other hosts, sheathing or paneling
		/// counts in Top, Bottom, Front and Back, the Frame layer counts in Front, Back, Left,
		/// Right and both detail sections, and any other layer never counts. An exception returns
		/// false.
		/// </summary>
		public static bool IsSheetingView(RevitAssemblyViewType viewType, FrameLayerType flt)
		{
			try
			{	
				var hostType = GLOBAL_STATE.FRAME_HOST_TYPE;
				if (hostType == FrameHostType.BottomPlate)
				{
					if (flt.IsSheathingOrPaneling())
					{ //Panel
						if (viewType.IsPlanDetail())
						{
							return true;
						}

						if (viewType == RevitAssemblyViewType.Top || viewType == RevitAssemblyViewType.Front || viewType == RevitAssemblyViewType.Back)
						{
							return true;
						}
					}
					else
					{
						if (viewType == RevitAssemblyViewType.Top || viewType.IsPlanDetail())
						{
							return true;
						}
					}
				}
				else
				{
					if (flt.IsSheathingOrPaneling())
					{ //Panel						

						if (viewType == RevitAssemblyViewType.Top || viewType == RevitAssemblyViewType.Bottom || viewType == RevitAssemblyViewType.Front || viewType == RevitAssemblyViewType.Back)
						{
							return true;
						}
					}
					else if (flt == FrameLayerType.Frame)
					{ 

						if (viewType == RevitAssemblyViewType.Front ||
						   viewType == RevitAssemblyViewType.Back ||
						   viewType == RevitAssemblyViewType.Left ||
						   viewType == RevitAssemblyViewType.Right ||
						   viewType.IsDetailSectionB() ||
						   viewType.IsDetailSectionA()
							)
						{
							return true;
						}
					}
				}
			}
			catch 
			{				
			}

			return false;
		}

		/// <summary>
		/// Method that that tells you if viewType is type of Section. This is needed to know which elements need to be hided in it. And which not.
		/// </summary>
		/// <param name="viewType"></param>
		/// <returns></returns>
		public static bool IsSectionView(RevitAssemblyViewType viewType)
		{
			// True for the six orthographic directions and for whatever the detail section and
			// plan detail extension checks accept.
			try
			{
				if (viewType == RevitAssemblyViewType.Top ||
					viewType == RevitAssemblyViewType.Bottom ||
					viewType == RevitAssemblyViewType.Right ||
					viewType == RevitAssemblyViewType.Left ||
					viewType == RevitAssemblyViewType.Front ||
					viewType == RevitAssemblyViewType.Back)
				{
					return true;
				}

				if (viewType.IsDetailSectionA() ||
					viewType.IsDetailSectionB() ||
					viewType.IsPlanDetail())
				{
					return true;
				}
			}
			catch 
			{				
			}

			return false;
		}
		/// <summary>
		/// Method that that tells you if viewType is type of Schedule. Shedules should not be created for every assembly.
		/// </summary>
		/// <param name="viewType"></param>
		/// <returns></returns>
		public static bool IsSchedule(this RevitAssemblyViewType viewType)
		{
			if (viewType == RevitAssemblyViewType.ScheduleAssemblyViews ||
				viewType == RevitAssemblyViewType.ScheduleNewMaterialTakeOff ||
				viewType == RevitAssemblyViewType.ScheduleExistingMaterialTakeOff)
			{
				return true;
			}

			return false;
		}


		/// <summary>
		/// Compares enum values directly, unlike IsSectionView, which goes through the
		/// IsDetailSection and IsPlanDetail extensions.
		/// </summary>
		public static bool IsFlipableSection(RevitAssemblyViewType viewType)
		{
			if (
					viewType == RevitAssemblyViewType.DetailSectionA ||
					viewType == RevitAssemblyViewType.DetailSectionB ||
					viewType == RevitAssemblyViewType.PlanDetail
				)
			{
				return true;
			}

			return false;
		}
		/// <summary>
		/// Example: with a host other than BottomPlate, Front and Back count as top based here, and
		/// Top does not.
		/// </summary>
		public static bool IsTopBasedViewByFrameHost(RevitAssemblyViewType viewType)
		{
			var hostType = GLOBAL_STATE.FRAME_HOST_TYPE;
            if (hostType == FrameHostType.BottomPlate)
            {
				return IsTopBasedView(viewType);
            }
            else {
				return IsFrontBasedView(viewType);
			}
		}
		/// <summary>
		/// Top group: Top and MaterialHatch seen from the top, Bottom and PlanDetail seen from the
		/// bottom.
		/// </summary>
		public static bool IsTopBasedView(this RevitAssemblyViewType viewType)
		{
			if (IsTopBasedViewFromTop(viewType) || IsTopBasedViewFromBottom(viewType))
			{
				return true;
			}			
			return false;
		}
		/// <summary>
		/// For non-BottomPlate hosts this tests Front and MaterialHatchFront instead.
		/// </summary>
		public static bool IsTopBasedViewFromTopByFrameHost(RevitAssemblyViewType viewType)
		{			
			var hostType = GLOBAL_STATE.FRAME_HOST_TYPE;
            if (hostType == FrameHostType.BottomPlate)
            {
				return IsTopBasedViewFromTop(viewType);
			}
			else{
				return IsFrontBasedViewFromFront(viewType);
			}
		}
		/// <summary>
		/// Private helper; public callers reach it through IsTopBasedView and the ByFrameHost
		/// variants.
		/// </summary>
		static bool IsTopBasedViewFromTop(RevitAssemblyViewType viewType)
		{		
			if (viewType == RevitAssemblyViewType.Top || viewType == RevitAssemblyViewType.MaterialHatch)
			{
				return true;
			}
			return false;
		}
		public static bool IsTopBasedViewFromBottom(RevitAssemblyViewType viewType)
		{
			if (viewType == RevitAssemblyViewType.Bottom || viewType == RevitAssemblyViewType.PlanDetail)
			{ 
				return true;
			}
			return false;
		}
		/// <summary>
		/// Left group: Left and MaterialHatchLeft seen from the left, Right and DetailSectionB seen
		/// from the right; this group has no ByFrameHost variant.
		/// </summary>
		public static bool IsLeftBasedView(this RevitAssemblyViewType viewType)
		{
			if (viewType == RevitAssemblyViewType.Left ||
				viewType == RevitAssemblyViewType.Right ||
				viewType == RevitAssemblyViewType.MaterialHatchLeft ||
					viewType == RevitAssemblyViewType.DetailSectionB)
			{
				return true;
			}
			return false;
		}
		public static bool IsLeftBasedViewFromLeft(RevitAssemblyViewType viewType)
		{
			if (viewType == RevitAssemblyViewType.Left || viewType == RevitAssemblyViewType.MaterialHatchLeft)
			{
				return true;
			}
			return false;
		}
		public static bool IsLeftBasedViewFromRight(RevitAssemblyViewType viewType)
		{
			if (viewType == RevitAssemblyViewType.Right ||
					viewType == RevitAssemblyViewType.DetailSectionB)
			{
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Mirror of IsTopBasedViewByFrameHost: for non-BottomPlate hosts, Top, MaterialHatch,
		/// Bottom and PlanDetail count as front based.
		/// </summary>
		public static bool IsFrontBasedViewByFrameHost(RevitAssemblyViewType viewType)
		{

			var hostType = GLOBAL_STATE.FRAME_HOST_TYPE;
			if (hostType == FrameHostType.BottomPlate)
			{
				return IsFrontBasedView(viewType);
			}
			else
			{
				return IsTopBasedView(viewType);
			}
		}
		/// <summary>
		/// Front group: Front and MaterialHatchFront seen from the front, Back and DetailSectionA
		/// seen from the back.
		/// </summary>
		public static bool IsFrontBasedView(RevitAssemblyViewType viewType)
		{		
			if (viewType == RevitAssemblyViewType.Front ||
					viewType == RevitAssemblyViewType.Back ||
					viewType == RevitAssemblyViewType.MaterialHatchFront ||
					viewType == RevitAssemblyViewType.DetailSectionA
					)
			{
				return true;
			}

			return false;
		}
		public static bool IsFrontBasedViewFromFrontByFrameHost(RevitAssemblyViewType viewType)
		{
			var hostType = GLOBAL_STATE.FRAME_HOST_TYPE;
			if (hostType == FrameHostType.BottomPlate)
			{
				return IsFrontBasedViewFromFront(viewType);
			}
			else
			{
				return IsTopBasedViewFromTop(viewType);
			}
		}
		public static bool IsFrontBasedViewFromFront(RevitAssemblyViewType viewType)
		{
			if (viewType == RevitAssemblyViewType.Front || viewType == RevitAssemblyViewType.MaterialHatchFront)
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// For non-BottomPlate hosts the back side maps to the bottom group, Bottom and PlanDetail.
		/// </summary>
		public static bool IsFrontBasedViewFromBackByFrameHost(RevitAssemblyViewType viewType)
		{
			var hostType = GLOBAL_STATE.FRAME_HOST_TYPE;
			if (hostType == FrameHostType.BottomPlate)
			{
				return IsFrontBasedViewFromBack(viewType);
			}
			else
			{
				return IsTopBasedViewFromBottom(viewType);
			}
		}
		public static bool IsFrontBasedViewFromBack(RevitAssemblyViewType viewType)
		{	
			if (viewType == RevitAssemblyViewType.Back ||
				viewType == RevitAssemblyViewType.DetailSectionA)
			{
				return true;
			}
			return false;
		}

		/** Function that tells us how to transform assembly view transform to specific view view
		 */
		public static Transform FromAssemblyTransformToView(RevitAssemblyViewType viewType, Transform gizmoAssemblyTransform)
		{			
			// Cases follow the from-side groups above, so the types each group puts on one side
			// share one transform; DetailSectionB sits with Right in IsLeftBasedViewFromRight but
			// gets the flipped right transform.
			switch (viewType) {
				case RevitAssemblyViewType.Top:
				case RevitAssemblyViewType.MaterialHatch:
					return gizmoAssemblyTransform.FromGizmoToTopView();
				case RevitAssemblyViewType.Bottom:
				case RevitAssemblyViewType.PlanDetail:
					return gizmoAssemblyTransform.FromGizmoToBottomView();
				case RevitAssemblyViewType.Right:
					return gizmoAssemblyTransform.FromGizmoToRightView();
				case RevitAssemblyViewType.Left:
				case RevitAssemblyViewType.MaterialHatchLeft:
					return gizmoAssemblyTransform.FromGizmoToLeftView();
				case RevitAssemblyViewType.Front:
				case RevitAssemblyViewType.MaterialHatchFront:
					return gizmoAssemblyTransform.FromGizmoToFrontView();
				case RevitAssemblyViewType.Back:
				case RevitAssemblyViewType.DetailSectionA:
					return gizmoAssemblyTransform.FromGizmoToBackView();
				case RevitAssemblyViewType.DetailSectionB:
					return gizmoAssemblyTransform.FromGizmoToRightFlippedView();
				case RevitAssemblyViewType.View3D:
				// View3D, schedules and any unlisted type return Identity, ignoring
				// gizmoAssemblyTransform.
				default: return Transform.Identity;
			}
		}

	}

/*
 * Typed wrappers for Xcode project build-phase entries. The constructors that take a guid and a
 * dictionary pass both straight to PBXBuildPhase, so those phases differ only in type.
 * PBXCopyFilesBuildPhase can also be built from scratch as an "Embed Frameworks" copy phase.
 */
namespace UnityEditor.XCodeEditor
{
	public class PBXFrameworksBuildPhase : PBXBuildPhase
	{
		public PBXFrameworksBuildPhase( string guid, PBXDictionary dictionary ) : base( guid, dictionary )
		{
		}
	}
	
	public class PBXResourcesBuildPhase : PBXBuildPhase
	{
		public PBXResourcesBuildPhase( string guid, PBXDictionary dictionary ) : base( guid, dictionary )
		{
		}
	}
	
	public class PBXShellScriptBuildPhase : PBXBuildPhase
	{
		public PBXShellScriptBuildPhase( string guid, PBXDictionary dictionary ) : base( guid, dictionary )
		{
		}
	}
	public class PBXSourcesBuildPhase : PBXBuildPhase
	{
		public PBXSourcesBuildPhase( string guid, PBXDictionary dictionary ) : base( guid, dictionary )
		{
		}
	}
	public class PBXCopyFilesBuildPhase : PBXBuildPhase
	{
		/// <summary>
		/// The mask is stored as given; with runOnlyForDeploymentPostprocessing set to 0, Xcode
		/// runs the phase on every build.
		/// </summary>
		public PBXCopyFilesBuildPhase( int buildActionMask)
		{
			this.Add("buildActionMask", buildActionMask);
			this.Add("dstPath", string.Empty);
			this.Add("dstSubfolderSpec", 10);//10---"Frameworks"
			this.Add("name", "Embed Frameworks");
			this.Add("runOnlyForDeploymentPostprocessing", 0);
		}

		public PBXCopyFilesBuildPhase( string guid, PBXDictionary dictionary ) : base( guid, dictionary )
		{
		}
	}

}

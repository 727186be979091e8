using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using SVGImporter;

/// <summary>
/// Maps piece-name suffixes to substances, their palette columns, icons and components, and holds
/// the substance templates (one Substance component of each kind on this object).
/// </summary>
public class SubstanceManager : PersistentManager<SubstanceManager> {

	/// <summary>
	/// Last part of a piece name: "Block_01_S_wood" is a wood piece.
	/// </summary>
	public static Dictionary<string, SubstanceType> suffixToSubstance = new Dictionary<string, SubstanceType> () {
		{ "wood", SubstanceType.Wood },
		{ "fire", SubstanceType.Fire },
		{ "magnetic", SubstanceType.Magnetic },
		{ "glass", SubstanceType.Glass }
	};

	public static Dictionary<SubstanceType, string> substanceSufixMapping = new Dictionary<SubstanceType, string> () {
		{ SubstanceType.Wood, "wood" },
		{ SubstanceType.Fire, "fire" },
		{ SubstanceType.Magnetic, "magnetic" },
		{ SubstanceType.Glass, "glass" }
	};

	/// <summary>
	/// Column of the substance in the five-column substance palette; Magnetic also uses the column
	/// on its left (2) for its second pole.
	/// </summary>
	public static Dictionary<SubstanceType, int> substanceIndexMappings = new Dictionary<SubstanceType, int> () {
		{ SubstanceType.Wood, 0 },
		{ SubstanceType.Fire, 1 },
		{ SubstanceType.Magnetic, 3 },
		{ SubstanceType.Glass, 4 }
	};

	/// <summary>
	/// Filled in Initialize from the icons set in the Inspector.
	/// </summary>
	public static Dictionary<SubstanceType, SVGAsset> substanceIconMappings = new Dictionary<SubstanceType, SVGAsset> ();

	[Header("Custom Blocks")]
	public Material customBlocksMaterialSprite;
	public Material customBlocksMaterialUI;
	public ColorPalette customBlocksColorPalette;

	[Header("Ikony substancji")]
	public SVGAsset woodIcon;
	public SVGAsset fireIcon;
	public SVGAsset magneticIcon;
	public SVGAsset glassIcon;

	public override void Initialize ()
	{
		base.Initialize ();
		substanceIconMappings [SubstanceType.Wood] = woodIcon;
		substanceIconMappings [SubstanceType.Fire] = fireIcon;
		substanceIconMappings [SubstanceType.Magnetic] = magneticIcon;
		substanceIconMappings [SubstanceType.Glass] = glassIcon;
	}

	public static Type GetSubstanceComponent(SubstanceType type){
		switch (type) {
		case SubstanceType.Fire:
			return typeof(Substance_Fire);
		case SubstanceType.Magnetic:
			return typeof(Substance_Magnetic);
		case SubstanceType.Glass:
			return typeof(Substance_Glass);
		default:
			return typeof(Substance_Wood);
		}
	}

	/// <summary>
	/// The template is the component of that substance on the SubstanceManager's object.
	/// </summary>
	public static Substance GetSubstanceTemplate(SubstanceType type){
		Type componentType = GetSubstanceComponent (type);
		foreach (Substance template in findSelf.GetComponents<Substance> ()) {
			if (template.GetType () == componentType) {
				return template;
			}
		}
		return null;
	}

	/// <summary>
	/// Copies the public fields the substance classes declare (not those of MonoBehaviour and its
	/// bases) from the template to the target.
	/// </summary>
	public static void CopyParameters(Substance template, Substance target){
		for (Type type = template.GetType (); type != typeof(MonoBehaviour); type = type.BaseType) {
			foreach (FieldInfo field in type.GetFields (BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)) {
				field.SetValue (target, field.GetValue (template));
			}
		}
	}
}

using UnityEngine;

/// <summary>
/// < Wheel Class - v3.5>
/// This class stores properties and methods which describes and controls each wheel of the vehicle that uses the component 'Car_Skid_Marks'.   
/// </summary>
[System.Serializable]
public class wheelClass {
	[Tooltip("A wheel collider component should be associated with this variable.")]
	public WheelCollider wheelCollider;
	/// <summary>
	/// The range allows up to 2 units either side of the wheel.
	/// </summary>
	[Tooltip("Horizontal displacement of the location where the skid mark is generated.")]
	[Range(-2f,2f)]
	public float displacement;
	[Space(5)]
	[Header("Trail")]
	[Tooltip("If this variable is true, it is possible to define the width of the trail separately for each wheel of the vehicle, through the variable 'customTrailWidth'.")]
	public bool useCustomTrailWidth;
	/// <summary>
	/// Read only when useCustomTrailWidth is true; the range keeps the trail from collapsing below
	/// 0.1 units wide.
	/// </summary>
	[Tooltip("The custom width of the skid mark.")]
	[Range(0.1f,6f)]
	public float customTrailWidth=0.4f;
	[Space(5)]
	[Header("Sensibility")]
	[Tooltip("If this variable is true, it is possible to set the sensitivity of the skid marks separately for each wheel of the vehicle, through the variable 'customSensibility'. If this variable is false, the sensitivity for this wheel will be defined by the variable 'sensibility'.")]
	public bool useCustomSensibility;
	/// <summary>
	/// Read only when useCustomSensibility is true, otherwise the shared 'sensibility' value
	/// applies; the range keeps it between 1 and 10.
	/// </summary>
	[Tooltip("The custom sensibility of the skid mark.")]
	[Range(1f,10f)]
	public float customSensibility=2f;
	/// <summary>
	/// Runtime state rather than settings; hidden from the inspector but still public so the skid
	/// mark component can fill it while the wheel is driven.
	/// </summary>
	[HideInInspector]
	public Mesh rendSKDmarks;
	[HideInInspector]
	public bool generatingSkidMarks;
	[HideInInspector]
	public bool wheelSkidding;
}


/// <summary>
/// < Default Material Class - v3.5 >
///  This class defines some standard material properties for the creation of seamless skid marks.
/// </summary>
[System.Serializable]
public class DefaultMaterialClass {
	[Tooltip("Smoothness effect that will be applied to the skid mark.")]
	[Range(0f,1f)]
	public float smoothness;
	[Tooltip("Metallic effect that will be applied to the skid mark.")]
	[Range(0f,1f)]
	public float metallic;
	[Tooltip("Intensity of the normal map of the skid mark.")]
	[Range(0f,1f)]
	public float normalMapIntensity=0.7f;
}

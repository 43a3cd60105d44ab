/*
 * Blends this object's local scale and material alpha between normal values and fat or sick
 * targets, using the two fractions passed to SetCondition. Start and Update are empty, so nothing
 * changes until a caller invokes SetCondition.
 */
using UnityEngine;

public class ApplyCondition : MonoBehaviour {
	public Vector2 scaleWhenFat = new Vector2(1.0f, 1.0f);
	public Vector2 scaleWhenSick = new Vector2(1.0f, 1.0f);
	public Vector2 scaleWhenNormal = new Vector2(1.0f, 1.0f);
	
	public float alphaNormally = 1.0f;
	public float alphaWhenSick = 1.0f;
	
	void Start () {
		
	}
	
	
	void Update () {
		
	}
	
	public void SetCondition(float fat_percentage, float sick_percentage)
	{
		// Sick values below 0.1 become zero, so a faint sickness leaves scale and alpha at their
		// normal values.
		if(sick_percentage < 0.1f)
		{
			sick_percentage = 0.0f;
		}
		
		// Square roots push small fractions up: 0.25 becomes 0.5, so the blend is already half-way
		// at a quarter.
		fat_percentage = Mathf.Sqrt(fat_percentage);
		sick_percentage = Mathf.Sqrt(sick_percentage);
		
		// A target about 1.4142 long, such as the default (1,1), counts as unset and is skipped.
		// Fat takes priority over sick when both are set.
		if(Mathf.Abs(scaleWhenFat.magnitude - 1.4142f) > 0.001f)
		{
			transform.localScale = new Vector3(scaleWhenFat.x * fat_percentage + scaleWhenNormal.x * (1.0f-fat_percentage), 
											   scaleWhenFat.y * fat_percentage + scaleWhenNormal.y * (1.0f-fat_percentage));
		}
		else if(Mathf.Abs(scaleWhenSick.magnitude - 1.4142f) > 0.001f)
		{
			transform.localScale = new Vector3(scaleWhenSick.x * sick_percentage + scaleWhenNormal.x * (1.0f-sick_percentage), 
											   scaleWhenSick.y * sick_percentage + scaleWhenNormal.y * (1.0f-sick_percentage));
		}
		
		
		Color colors = this.renderer.material.color;
		colors.a = alphaWhenSick * sick_percentage + alphaNormally * (1.0f-sick_percentage);
		this.renderer.material.color = colors;
	}
}

// Scene 3 "globeClickdummy": the prototype globe with a catapult, the target pin and the shot prefabs.
using UnityEngine;

public static partial class host
{
	static void globeScene()
	{
		add<Camera>("Main Camera").transform.position = new Vector3(0, 0, -3);
		add<fps>("fps");
		add<screenshots>("screenshots");
		Transform prefabs = obj("prefabs").transform;
		prefabs.gameObject.SetActive(false);

		// the globe is dragged through its collider; turnX > turnY > catapult and pin on their GPS pivots
		globeClickdummy g = add<globeClickdummy>("globe");
		g.gameObject.AddComponent<Collider>().size = Vector3.one * 2;
		g.turnX = obj("turnX", g.transform).transform;
		g.turnY = obj("turnY", g.turnX).transform;
		g.catapult = add<Animation>("catapult", obj("catapultPivot", g.turnY).transform);
		g.catapult.transform.localPosition = new Vector3(0, 0, -1);
		g.pinTo = add<mapPin>("pinTo", obj("pinPivot", g.turnY).transform);
		g.pinTo.anim = g.pinTo.gameObject.AddComponent<Animation>();

		// prefabs: the projectile (its flight is driven by globeClickdummy), the impact and the decal
		projectile p = add<projectile>("projectile", prefabs);
		p.enabled = false;
		p.trail = add<ParticleSystem>("trail", p.transform);
		g.projectile = p.gameObject;
		g.impact = obj("impact", prefabs);
		impactDecal d = add<impactDecal>("impactDecal", prefabs);
		d.impact = obj("decal", d.transform).transform;
		d.anim = d.gameObject.AddComponent<Animation>();
		g.impactDecal = d.gameObject;
	}
}

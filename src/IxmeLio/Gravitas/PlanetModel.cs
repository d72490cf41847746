/*
 * Renders a textured planet model through a custom shader that combines color, bump, glow,
 * reflection, cloud, water and atmosphere maps. The constructor only records content asset names,
 * so Load must run before Draw; Load pulls the model, the effect and seven textures through the
 * game's content manager. Update adds to a running time value. Draw builds world and
 * world-view-projection matrices from Position, Scale, Rotation and the shared Camera, pushes them
 * into the effect with the lighting, cloud and texture parameters, and then draws the meshes with
 * that effect. Rotate turns the current orientation about an axis given in the model's own frame.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace IxmeLio.Gravitas
{
	public class PlanetModel
	{
		private string modelAsset;
		private string effectAsset;

		private Model Mesh;
		private Effect effect;

		public Vector3 Position;
		public Vector3 Scale;
		public Quaternion Rotation;

		public Color AmbientColor = Color.Black;

		private string colorMap = string.Empty;
		private string bumpMap = string.Empty;
		private string glowMap = string.Empty;
		private string reflectionMap = string.Empty;
		private string cloudMap = string.Empty;
		private string waterMap = string.Empty;
		private string atmosMap = string.Empty;

		private Texture2D colorMapTexture;
		private Texture2D bumpMapTexture;
		private Texture2D glowMapTexture;
		private Texture2D reflectionMapTexture;
		private Texture2D cloudMapTexture;
		private Texture2D waterMapTexture;
		private Texture2D atmosMapTexture;

		public float AmbientIntensity;

		public float cloudSpeed = 0.0025f;
		public float cloudHeight = 0.005f;
		public float cloudShadowIntensity = 0.5f;

		/// <summary>
		/// Running total of the values passed to Update; nothing here resets it. Draw sends it to
		/// the shader's time parameter multiplied by 3.
		/// </summary>
		protected float elapsed = 0f;

		public Vector3 LightPosition;

		/// <summary>
		/// Every string argument is a content asset name, and the glow map comes before the bump
		/// map in the parameter order. Nothing is loaded here.
		/// </summary>
		public PlanetModel(Game game, string model, string shader, string colorMap, string glowMap, string bumpMap, string reflectionMap, string cloudMap, string waterMap, string atmosMap)
		{
			modelAsset = model;
			effectAsset = shader;

			this.colorMap = colorMap;
			this.bumpMap = bumpMap;
			this.glowMap = glowMap;
			this.reflectionMap = reflectionMap;
			this.cloudMap = cloudMap;
			this.waterMap = waterMap;
			this.atmosMap = atmosMap;

			Position = Vector3.Zero;

			Scale = Vector3.One;

			// (0, 0, 0, 1) is the identity quaternion, so the model starts unrotated.
			Rotation = new Quaternion(0, 0, 0, 1);
		}

		public void Load()
		{
			Mesh = GravitasGame.Instance.Content.Load<Model>(modelAsset);
			effect = GravitasGame.Instance.Content.Load<Effect>(effectAsset);

			colorMapTexture = GravitasGame.Instance.Content.Load<Texture2D>(colorMap);
			bumpMapTexture = GravitasGame.Instance.Content.Load<Texture2D>(bumpMap);
			glowMapTexture = GravitasGame.Instance.Content.Load<Texture2D>(glowMap);
			reflectionMapTexture = GravitasGame.Instance.Content.Load<Texture2D>(reflectionMap);
			cloudMapTexture = GravitasGame.Instance.Content.Load<Texture2D>(cloudMap);
			waterMapTexture = GravitasGame.Instance.Content.Load<Texture2D>(waterMap);
			atmosMapTexture = GravitasGame.Instance.Content.Load<Texture2D>(atmosMap);
		}

		public void Update(float elapsed)
		{
			this.elapsed += elapsed;
		}

		public void Draw()
		{
			// XNA matrices compose left to right, so the model is scaled first, then rotated, then
			// moved to Position.
			Matrix world = Matrix.CreateScale(Scale) * Matrix.CreateFromQuaternion(Rotation) * Matrix.CreateTranslation(Position);
			Matrix wvp = world * Camera.View * Camera.Projection;

			effect.Parameters["world"].SetValue(world);
			effect.Parameters["wvp"].SetValue(wvp);
			effect.Parameters["time"].SetValue(elapsed * 3);
			
			// The light direction is the unnormalized vector from the planet's position to the
			// light's position.
			effect.Parameters["LightDirection"].SetValue(LightPosition - Position);
			effect.Parameters["AmbientColor"].SetValue(AmbientColor.ToVector4());
			effect.Parameters["AmbientIntensity"].SetValue(AmbientIntensity);
			effect.Parameters["ColorMap"].SetValue(colorMapTexture);
			effect.Parameters["BumpMap"].SetValue(bumpMapTexture);
			effect.Parameters["GlowMap"].SetValue(glowMapTexture);
			effect.Parameters["ReflectionMap"].SetValue(reflectionMapTexture);
			effect.Parameters["CloudMap"].SetValue(cloudMapTexture);
			effect.Parameters["WaveMap"].SetValue(waterMapTexture);
			effect.Parameters["AtmosMap"].SetValue(atmosMapTexture);

			effect.Parameters["cloudSpeed"].SetValue(cloudSpeed);
			effect.Parameters["cloudHeight"].SetValue(cloudHeight);
			effect.Parameters["cloudShadowIntensity"].SetValue(cloudShadowIntensity);

			effect.Parameters["CameraPosition"].SetValue(Camera.Position);

			// The whole model is drawn once for each pass in the current technique. Assigning
			// part.Effect before mesh.Draw makes each part render with the parameters set above.
			for (int pass = 0; pass < effect.CurrentTechnique.Passes.Count; pass++)
			{
				foreach (ModelMesh mesh in Mesh.Meshes)
				{
					foreach (ModelMeshPart part in mesh.MeshParts)
					{
						part.Effect = effect;
					}
					mesh.Draw();
				}
			}
		}

		public void Rotate(Vector3 axis, float angle)
		{
			// The axis is carried through the current orientation, so the caller's axis is read in
			// the model's local frame rather than in world space.
			axis = Vector3.Transform(axis, Matrix.CreateFromQuaternion(Rotation));

			Quaternion rotation = Quaternion.CreateFromAxisAngle(axis, angle);
			// The new turn is combined with the existing orientation and renormalized, so repeated
			// small rotations don't let floating-point error drift the quaternion away from unit
			// length.
			rotation = Quaternion.Normalize(rotation * Rotation);

			Rotation = rotation;
		}
	}
}

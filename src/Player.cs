/*
 * Moves the player in one of four directions at a fixed speed until a ground probe on that side
 * touches the ground, then stops it or turns it along a direction a spring has queued. While the
 * run is live, each frame Update checks the four probes, then moves the player, then moves the
 * camera, then counts down the shield. Trigger contacts are handled by the other object's name:
 * pickups, hazards, springs and map markers. These report to one optional listener. Death ends the
 * run once, and every later frame update does nothing.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
	private const float _SPEED = 18.0f;
	public const int D_None = 0;
	public const int D_Top = 1;
	public const int D_Bottom = 2;
	public const int D_Left = 3;
	public const int D_Right = 4;

	public Transform topTransform;
	public Transform bottomTransform;
	public Transform leftTransform;
	public Transform rightTransform;
	public LayerMask whatIsGround;
	private bool isTop;
	private bool isBottom;
	private bool isLeft;
	private bool isRight;
	/// <summary>
	/// The radius of each ground probe circle, in world units.
	/// </summary>
	private float radius = 0.1f;
	private float speed = _SPEED;
	/// <summary>
	/// The camera follows at this vertical speed. UpdateCamera snaps the camera to the player only
	/// when this equals speed, so 8 against 18 means a slow follow.
	/// </summary>
	private Vector3 camSpeed = new Vector3(0.0f, 8.0f, 0.0f);
	private int direction;
	private bool isMoving;
	private bool isRunning;
	private bool isShield;
	private float shieldTime;
	private bool isSprings;
	/// <summary>
	/// The direction from the last spring touched. It is applied at the next ground stop while
	/// isSprings is set.
	/// </summary>
	private int springsDirection;
	public Transform renderTransform;
	
	public GameObject shadowPrefab;
	private float shadowTime;
	
	private IPlayerListener playerListener;

	public void addPlayerListener(IPlayerListener playerListener)
	{
		this.playerListener = playerListener;
	}
	
	void Start()
	{
		isRunning = true;
	}
	
	void Update()
	{
		if (isRunning)
		{
			UpdateAnchorPoints();
			UpdateMove();
			UpdateCamera();
			if (isShield)
			{
				shieldTime += Time.deltaTime;
				// The shield lasts 8 seconds from pickup unless a hit uses it up first.
				if (shieldTime >= 8.0f)
				{
					isShield = false;
					shieldTime = 0;
				}
			}
		}
	}
	
	void UpdateAnchorPoints()
	{
		isTop = Physics2D.OverlapCircle(topTransform.position, radius, whatIsGround);
		isBottom = Physics2D.OverlapCircle(bottomTransform.position, radius, whatIsGround);
		isLeft = Physics2D.OverlapCircle(leftTransform.position, radius, whatIsGround);
		isRight = Physics2D.OverlapCircle(rightTransform.position, radius, whatIsGround);
	}
	
	void UpdateMove()
	{
		if (isMoving)
		{
			switch (direction)
			{
				case D_Top:
					rigidbody2D.velocity = new Vector2(0, speed);
					// Once the probe on the side of travel touches ground, the player stops. If a
					// spring is pending, it turns instead.
					if (isTop)
						setMove(isSprings ? springsDirection : D_None);
					break;
				case D_Bottom:
					rigidbody2D.velocity = new Vector2(0, -speed);
					if (isBottom)
						setMove(isSprings ? springsDirection : D_None);
					break;
				case D_Left:
					rigidbody2D.velocity = new Vector2(-speed, 0);
					if (isLeft)
						setMove(isSprings ? springsDirection : D_None);
					break;
				case D_Right:
					rigidbody2D.velocity = new Vector2(speed, 0);
					if (isRight)
						setMove(isSprings ? springsDirection : D_None);
					break;
			}
			UpdateShadow();
		}
	}
	
	void UpdateShadow()
	{
		shadowTime += Time.deltaTime;
		// At 60 frames per second, one frame adds about 0.0167, which is more than 0.01. So in
		// practice a shadow is made every frame while the player moves.
		if (shadowTime >= 0.01f)
		{
			shadowTime = 0;
			CreateShadow();
		}
	}
	
	void UpdateCamera()
	{
		Vector3 position = Camera.main.transform.position;
		
		// This is only equal after Finish sets both to _SPEED. The camera then snaps exactly to
		// the player's height.
		if (camSpeed.y == speed)
		{
			Camera.main.transform.position = new Vector3(position.x, transform.position.y, position.z);
		}
		else if (direction == D_Top)
		{
			// The camera only catches up to a player above it. It climbs at 8 units per second and
			// is clamped so it never passes the player.
			if (position.y < transform.position.y)
			{
				Camera.main.transform.position += camSpeed * Time.deltaTime;
				if (Camera.main.transform.position.y >= transform.position.y)
					Camera.main.transform.position = new Vector3(position.x, transform.position.y, position.z);
			}
		}
		else if (direction == D_Bottom)
		{
			if (position.y > transform.position.y)
			{
				if (Camera.main.transform.position.y > transform.position.y)
					Camera.main.transform.position -= camSpeed * Time.deltaTime;
			}
		}
	}
	
	/// <summary>
	/// While a spring is pending, direct is ignored and the spring's direction is used. Otherwise a
	/// new direction is taken only when the player is standing still, so input given mid-move is
	/// dropped.
	/// </summary>
	public void setMove(int direct)
	{
		if (isSprings)
		{
			direction = springsDirection;
			isMoving = true;
		}
		else if (!isMoving)
		{
			direction = direct;
			isMoving = true;
		}
		
		// if I want to stop play
		if (direct == D_None)
		{
			isMoving = false;
			rigidbody2D.velocity = Vector2.zero;
		}
	
		// The spring is used by this call, whatever direct was.
		isSprings = false;
		CalculateAngle(direction);
	}
	
	void CalculateAngle(int direction)
	{
		// Sets the sprite's turn for each direction. D_None leaves the turn as it was.
		switch (direction)
		{
			case D_Bottom:
				renderTransform.rotation = Quaternion.Euler(0, 0, 0);
				break;
			case D_Top:
				renderTransform.rotation = Quaternion.Euler(0, 0, 180);
				break;
			case D_Left:
				renderTransform.rotation = Quaternion.Euler(0, 0, 270);
				break;
			case D_Right:
				renderTransform.rotation = Quaternion.Euler(0, 0, 90);
				break;
		}
	}
	
	void OnTriggerEnter2D(Collider2D otherCollider)
	{
		// Names are compared exactly, except the Item, Loxo and Arrow prefixes. A renamed or
		// suffixed object matches nothing.
		if (otherCollider.gameObject.name == "Coin")
		{
			Destroy(otherCollider.gameObject);
			if (playerListener != null)
				playerListener.Player_EatCoin();
			SoundManager.PlaySound("Coin");
		}
		else if (otherCollider.gameObject.name == "Point")
		{
			Destroy(otherCollider.gameObject);
			if (playerListener != null)
				playerListener.Player_EatScore();
		}
		else if (otherCollider.gameObject.name == "Box")
		{
			Destroy(otherCollider.gameObject);
		}
		else if (otherCollider.gameObject.name == "Gai")
		{
			Deadth();
		}
		else if (otherCollider.gameObject.name.StartsWith("Item"))
		{
			Destroy(otherCollider.gameObject);
			EatItem(otherCollider.gameObject.name);
		}
		else if (otherCollider.gameObject.name == "Bat")
		{
			BatCollision(otherCollider.gameObject.GetComponent<Bat>());
		}
		else if (otherCollider.gameObject.name.StartsWith("Loxo"))
		{
			isSprings = true;
			CalculateSpringsDirection(otherCollider.gameObject.name);
		}
		else if (otherCollider.gameObject.name.StartsWith("Arrow"))
		{
			ArrowCollision(otherCollider.gameObject.GetComponent<Arrow>());
		}
		else if (otherCollider.gameObject.name == "Finish")
		{
			// Making the camera speed equal to the player speed switches UpdateCamera into exact
			// follow mode.
			camSpeed = new Vector3(0, _SPEED, 0);
			speed = _SPEED;
			if (playerListener != null)
				playerListener.Player_FinishMap();
		}
		else if (otherCollider.gameObject.name == "ChangeFinish")
		{
			camSpeed = new Vector3(0, 8.0f, 0);
			speed = _SPEED;
		}
		else if (otherCollider.gameObject.name == "River")
		{
			Deadth();
		}
	}
	
	void OnTriggerExit2D(Collider2D otherCollider)
	{
		if (otherCollider.gameObject.name == "CheckStart")
		{
			// The CheckStart object's parent must carry a Railage component. The player's height
			// is passed on as where the new map starts.
			otherCollider.gameObject.transform.parent.gameObject.GetComponent<Railage>().ShowRailage();
			if (this.playerListener != null)
				playerListener.Player_NewMap(transform.position.y);
		}
	}
	
	/// <summary>
	/// Each corner spring redirects only two incoming directions. For example, Loxotl turns Bottom
	/// into Left and Right into Top. Any other direction leaves springsDirection at its old value.
	/// </summary>
	void CalculateSpringsDirection(string springsName)
	{
		switch (springsName)
		{
			case "Loxotl":
				if (direction == D_Bottom)
					springsDirection = D_Left;
				else if (direction == D_Right)
					springsDirection = D_Top;
				break;
			case "Loxotr":
				if (direction == D_Bottom)
					springsDirection = D_Right;
				else if (direction == D_Left)
					springsDirection = D_Top;
				break;
			case "Loxobl":
				if (direction == D_Top)
					springsDirection = D_Left;
				else if (direction == D_Right)
					springsDirection = D_Bottom;
				break;
			case "Loxobr":
				if (direction == D_Top)
					springsDirection = D_Right;
				else if (direction == D_Left)
					springsDirection = D_Bottom;
				break;
		}
	}
	
	void BatCollision(Bat bat)
	{
		// A bat that is not flying is simply removed. A flying one kills the player unless the
		// shield takes the hit, which uses up the shield.
		if (bat.IsFlying)
		{
			if (isShield)
			{
				Destroy(bat.gameObject);
				isShield = false;
				shieldTime = 0;
			}
			else
			{
				Deadth();
			}
		}
		else
		{
			Destroy(bat.gameObject);
		}
	}
	
	void ArrowCollision(Arrow arrow)
	{
		// An arrow always kills unless the shield is up. Blocking one arrow ends the shield at
		// once.
		if (isShield)
		{
			Destroy(arrow.gameObject);
			isShield = false;
			shieldTime = 0;
		}
		else
		{
			Deadth();
		}
	}
	
	void EatItem(string itemName)
	{
		switch (itemName)
		{
			case "ItemCoi":
				CreateChanger();
				break;
			case "ItemShi":
				isShield = true;
				shieldTime = 0;
				SoundManager.PlaySound("Shield");
				break;
			case "ItemMag":
				SoundManager.PlaySound("Magnet");
				CreateMagnet();
				break;
			case "ItemFre":
				SoundManager.PlaySound("Freeze");
				if (playerListener != null)
					playerListener.Player_FrozenObjects();
				break;
		}
	}
	
	void CreateMagnet()
	{
		GameObject magnetObject = Instantiate(Resources.Load<GameObject>("Magnet")) as GameObject;
		magnetObject.name = "Magnet";
		// The magnet is attached at the player's centre so that it travels with the player, and it
		// is removed after 3 seconds.
		magnetObject.transform.parent = transform;
		magnetObject.transform.localPosition = Vector3.zero;
		Destroy(magnetObject, 3);
	}
	
	void CreateChanger()
	{
		GameObject changerObject = Instantiate(Resources.Load<GameObject>("Changer")) as GameObject;
		changerObject.name = "Changer";
		// The changer is left at the player's current spot, not attached. It exists for only 0.1
		// seconds.
		changerObject.transform.position = transform.position;
		Destroy(changerObject, 0.1f);
	}
	
	void Deadth()
	{
		// A bat or arrow passing the dead player again must not end the run twice.
		if (!isRunning)
			return;
		print("Death");
		// Stops the body at once. The BlinkBox added to the sprite and the listener call happen
		// only on this first death.
		rigidbody2D.velocity = Vector3.zero;
		isRunning = false;
		renderTransform.gameObject.AddComponent<BlinkBox>();
		SoundManager.PlaySound("Death");
		if (playerListener != null)
			playerListener.Player_Deadth();
	}
	
	void CreateShadow()
	{
		GameObject obj = Instantiate(shadowPrefab) as GameObject;
		obj.transform.position = transform.position;
		// Copies the sprite's turn so the trail lines up with the facing direction.
		obj.transform.rotation = renderTransform.rotation;
	}
			
	/// <summary>
	/// Receives game events from the player. Each call site checks for a missing listener, so
	/// having no listener is allowed.
	/// </summary>
	public interface IPlayerListener
	{
		void Player_FrozenObjects();
		void Player_FinishMap();
		void Player_NewMap(float y);
		void Player_EatCoin();
		void Player_EatScore();
		void Player_Deadth();
	}
}

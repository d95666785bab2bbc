// Stand-in for namespaces that the scripts import with `using` but from which they use nothing:
// assets and other versions of the game's code that are not part of the scripts. Declaring them
// empty lets the `using` directives resolve.
namespace Coliseo.Personajes.Control { }
namespace Coliseo.PersonajesMultiplayer.Control { }
namespace Coliseo.Personajes.Movimientos { }
namespace DevionGames { }
namespace DevionGames.GamingCore { }
namespace DevionGames.UIWidgets { }
namespace Photon.Pun { }
namespace RotaryHeart.Lib.SerializableDictionary { }
namespace Resultado.Meg.SO6a { }
namespace SDD.Events { }
namespace RoboRyanTron.Unite2017.Events { }
namespace caltaVia.UI { }
namespace LaLiendaCilindro { }
namespace HeroesBattleRoyale.Core.Networking { }
namespace Networking { }

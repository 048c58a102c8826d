<?xml version="1.0" encoding="UTF-8"?>
<!-- Test file: 2 cadastral districts, 2 parcels, shares of a person, a marriage, an institution and a group -->
<gml:FeatureCollection xmlns:gml="http://www.opengis.net/gml/3.2" xmlns:xlink="http://www.w3.org/1999/xlink"
    xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance" xmlns:bt="urn:gugik:specyfikacje:gmlas:modelPodstawowy:1.0"
    xmlns:egb="urn:gugik:specyfikacje:gmlas:ewidencjaGruntowBudynkow:1.0" gml:id="fc">
  <gml:featureMember>
    <egb:EGB_JednostkaEwidencyjna gml:id="JE1">
      <egb:idJednostkiEwid>141201_2</egb:idJednostkiEwid>
      <egb:nazwaWlasna>Żabno</egb:nazwaWlasna>
    </egb:EGB_JednostkaEwidencyjna>
  </gml:featureMember>
  <gml:featureMember>
    <egb:EGB_ObrebEwidencyjny gml:id="OB1">
      <egb:idObrebu>141201_2.0001</egb:idObrebu>
      <egb:nazwaWlasna>Żabno</egb:nazwaWlasna>
      <egb:lokalizacjaObrebu xlink:href="#JE1"/>
    </egb:EGB_ObrebEwidencyjny>
  </gml:featureMember>
  <gml:featureMember>
    <egb:EGB_ObrebEwidencyjny gml:id="OB2">
      <egb:idObrebu>141201_2.0002</egb:idObrebu>
      <egb:nazwaWlasna nilReason="missing" xsi:nil="true"/>
      <egb:lokalizacjaObrebu xlink:href="#JE1"/>
    </egb:EGB_ObrebEwidencyjny>
  </gml:featureMember>
  <gml:featureMember>
    <egb:EGB_JednostkaRejestrowaGruntow gml:id="JRG1">
      <egb:idJednostkiRejestrowej>141201_2.0001.G12</egb:idJednostkiRejestrowej>
    </egb:EGB_JednostkaRejestrowaGruntow>
  </gml:featureMember>
  <gml:featureMember>
    <egb:EGB_JednostkaRejestrowaGruntow gml:id="PL.PZGiK.1.EGiB_aaaa-2_2020-01-01T00-00-00">
      <gml:identifier codeSpace="http://iip.gov.pl">urn:pzgik:id:PL.PZGiK.1.EGiB:aaaa-2:2020-01-01T00:00:00</gml:identifier>
      <egb:idJednostkiRejestrowej>141201_2.0002.G5</egb:idJednostkiRejestrowej>
    </egb:EGB_JednostkaRejestrowaGruntow>
  </gml:featureMember>
  <gml:featureMember>
    <egb:EGB_DzialkaEwidencyjna gml:id="D1">
      <egb:idDzialki>141201_2.0001.12/3</egb:idDzialki>
      <egb:geometria>
        <gml:Polygon gml:id="g1" srsName="urn:ogc:def:crs:EPSG::2180">
          <gml:exterior><gml:LinearRing><gml:posList>500000 600000 500100 600000 500100 600100 500000 600000</gml:posList></gml:LinearRing></gml:exterior>
        </gml:Polygon>
      </egb:geometria>
      <egb:numerKW>OL1O/00012345/6</egb:numerKW>
      <egb:poleEwidencyjne uom="ha">1.2345</egb:poleEwidencyjne>
      <egb:JRG2 xlink:href="#JRG1"/>
      <egb:klasouzytek>
        <egb:EGB_Klasouzytek>
          <egb:OFU>R</egb:OFU><egb:OZU>RIIIa</egb:OZU><egb:OZK>IIIa</egb:OZK>
          <egb:powierzchnia uom="ha">1.0000</egb:powierzchnia>
        </egb:EGB_Klasouzytek>
      </egb:klasouzytek>
      <egb:klasouzytek>
        <egb:EGB_Klasouzytek>
          <egb:OFU>Ls</egb:OFU><egb:OZU>Ls</egb:OZU><egb:OZK>IV</egb:OZK>
          <egb:powierzchnia uom="ha">0.2345</egb:powierzchnia>
        </egb:EGB_Klasouzytek>
      </egb:klasouzytek>
    </egb:EGB_DzialkaEwidencyjna>
  </gml:featureMember>
  <gml:featureMember>
    <egb:EGB_DzialkaEwidencyjna gml:id="D2">
      <egb:idDzialki>141201_2.0002.AR_1.45</egb:idDzialki>
      <egb:powierzchniaEwidencyjna uom="ha">0.5</egb:powierzchniaEwidencyjna>
      <egb:JRG2 xlink:href="urn:pzgik:id:PL.PZGiK.1.EGiB:aaaa-2"/>
      <egb:klasouzytekWGranicachDzialki xlink:href="urn:pzgik:id:PL.PZGiK.1.EGiB:kl-3:2020-01-01T00:00:00"/>
    </egb:EGB_DzialkaEwidencyjna>
  </gml:featureMember>
  <gml:featureMember>
    <egb:EGB_Klasouzytek gml:id="KL3">
      <gml:identifier codeSpace="http://iip.gov.pl">urn:pzgik:id:PL.PZGiK.1.EGiB:kl-3:2020-01-01T00:00:00</gml:identifier>
      <egb:OFU>Xq</egb:OFU><egb:OZK>Vz</egb:OZK>
      <egb:powierzchnia uom="m2">5000</egb:powierzchnia>
    </egb:EGB_Klasouzytek>
  </gml:featureMember>
  <gml:featureMember>
    <egb:EGB_UdzialWeWlasnosci gml:id="UW1">
      <egb:rodzajPrawa>1</egb:rodzajPrawa>
      <egb:licznikUlamkaOkreslajacegoWartoscUdzialu>1</egb:licznikUlamkaOkreslajacegoWartoscUdzialu>
      <egb:mianownikUlamkaOkreslajacegoWartoscUdzialu>2</egb:mianownikUlamkaOkreslajacegoWartoscUdzialu>
      <egb:przedmiotUdzialuWlasnosci><egb:EGB_JednostkaRejestrowa><egb:JRG xlink:href="#JRG1"/></egb:EGB_JednostkaRejestrowa></egb:przedmiotUdzialuWlasnosci>
      <egb:podmiotUdzialuWlasnosci><egb:EGB_Podmiot><egb:osobaFizyczna xlink:href="#OS1"/></egb:EGB_Podmiot></egb:podmiotUdzialuWlasnosci>
    </egb:EGB_UdzialWeWlasnosci>
  </gml:featureMember>
  <gml:featureMember>
    <egb:EGB_UdzialWeWlasnosci gml:id="UW2">
      <egb:rodzajPrawa>1</egb:rodzajPrawa>
      <egb:licznikUlamkaOkreslajacegoWartoscUdzialu>1</egb:licznikUlamkaOkreslajacegoWartoscUdzialu>
      <egb:mianownikUlamkaOkreslajacegoWartoscUdzialu>2</egb:mianownikUlamkaOkreslajacegoWartoscUdzialu>
      <egb:przedmiotUdzialuWlasnosci><egb:EGB_JednostkaRejestrowa><egb:JRG xlink:href="#JRG1"/></egb:EGB_JednostkaRejestrowa></egb:przedmiotUdzialuWlasnosci>
      <egb:podmiotUdzialuWlasnosci><egb:EGB_Podmiot><egb:malzenstwo xlink:href="#M1"/></egb:EGB_Podmiot></egb:podmiotUdzialuWlasnosci>
    </egb:EGB_UdzialWeWlasnosci>
  </gml:featureMember>
  <gml:featureMember>
    <egb:EGB_UdzialWeWladaniu gml:id="UWD1">
      <egb:rodzajWladania>2</egb:rodzajWladania>
      <egb:licznikUlamkaOkreslajacegoWartoscUdzialu>1</egb:licznikUlamkaOkreslajacegoWartoscUdzialu>
      <egb:mianownikUlamkaOkreslajacegoWartoscUdzialu>1</egb:mianownikUlamkaOkreslajacegoWartoscUdzialu>
      <egb:przedmiotUdzialuWladania><egb:EGB_JednostkaRejestrowa><egb:JRG xlink:href="#JRG1"/></egb:EGB_JednostkaRejestrowa></egb:przedmiotUdzialuWladania>
      <egb:podmiotUdzialuWeWladaniu><egb:EGB_Podmiot><egb:instytucja1 xlink:href="#I1"/></egb:EGB_Podmiot></egb:podmiotUdzialuWeWladaniu>
    </egb:EGB_UdzialWeWladaniu>
  </gml:featureMember>
  <gml:featureMember>
    <egb:EGB_UdzialWeWlasnosci gml:id="UW3">
      <egb:rodzajPrawa>2</egb:rodzajPrawa>
      <egb:licznikUlamkaOkreslajacegoWartoscUdzialu>1</egb:licznikUlamkaOkreslajacegoWartoscUdzialu>
      <egb:mianownikUlamkaOkreslajacegoWartoscUdzialu>1</egb:mianownikUlamkaOkreslajacegoWartoscUdzialu>
      <egb:przedmiotUdzialuWlasnosci xlink:href="urn:pzgik:id:PL.PZGiK.1.EGiB:aaaa-2:2020-01-01T00:00:00"/>
      <egb:podmiotUdzialuWlasnosci><egb:EGB_Podmiot><egb:podmiotGrupowy xlink:href="#PG1"/></egb:EGB_Podmiot></egb:podmiotUdzialuWlasnosci>
    </egb:EGB_UdzialWeWlasnosci>
  </gml:featureMember>
  <gml:featureMember>
    <egb:EGB_OsobaFizyczna gml:id="OS1">
      <egb:pierwszeImie>Jan</egb:pierwszeImie>
      <egb:pierwszyCzlonNazwiska>Kowalski</egb:pierwszyCzlonNazwiska>
      <egb:plec>1</egb:plec>
      <egb:pesel>80010112345</egb:pesel>
      <egb:adresZameldowania xlink:href="#A1"/>
    </egb:EGB_OsobaFizyczna>
  </gml:featureMember>
  <gml:featureMember>
    <egb:EGB_OsobaFizyczna gml:id="OS2">
      <egb:pierwszeImie>Anna</egb:pierwszeImie>
      <egb:pierwszyCzlonNazwiska>Kowalska</egb:pierwszyCzlonNazwiska>
      <egb:drugiCzlonNazwiska>Nowak</egb:drugiCzlonNazwiska>
      <egb:plec>2</egb:plec>
      <egb:pesel>82020212345</egb:pesel>
      <egb:adresZameldowania xlink:href="#A1"/>
    </egb:EGB_OsobaFizyczna>
  </gml:featureMember>
  <gml:featureMember>
    <egb:EGB_OsobaFizyczna gml:id="OS3">
      <egb:pierwszeImie>Piotr</egb:pierwszeImie>
      <egb:pierwszyCzlonNazwiska>Nowak</egb:pierwszyCzlonNazwiska>
      <egb:plec>1</egb:plec>
    </egb:EGB_OsobaFizyczna>
  </gml:featureMember>
  <gml:featureMember>
    <egb:EGB_Malzenstwo gml:id="M1">
      <egb:osobaFizyczna2 xlink:href="#OS1"/>
      <egb:osobaFizyczna3 xlink:href="#OS2"/>
    </egb:EGB_Malzenstwo>
  </gml:featureMember>
  <gml:featureMember>
    <egb:EGB_Instytucja gml:id="I1">
      <egb:nazwaPelna>Nadleśnictwo Żabno</egb:nazwaPelna>
      <egb:nazwaSkrocona>NŻ</egb:nazwaSkrocona>
      <egb:regon>123456789</egb:regon>
      <egb:adresSiedziby xlink:href="#A1"/>
    </egb:EGB_Instytucja>
  </gml:featureMember>
  <gml:featureMember>
    <egb:EGB_PodmiotGrupowy gml:id="PG1">
      <egb:nazwaPelna>Wspólnota Żabno</egb:nazwaPelna>
      <egb:status>10</egb:status>
      <egb:osobaFizyczna4 xlink:href="#OS3"/>
      <egb:instytucja xlink:href="#I1"/>
    </egb:EGB_PodmiotGrupowy>
  </gml:featureMember>
  <gml:featureMember>
    <egb:EGB_AdresZameldowania gml:id="A1">
      <egb:kraj>Polska</egb:kraj>
      <egb:miejscowosc>Żabno</egb:miejscowosc>
      <egb:kodPocztowy>00-001</egb:kodPocztowy>
      <egb:ulica>Leśna</egb:ulica>
      <egb:numerPorzadkowy>5</egb:numerPorzadkowy>
      <egb:numerLokalu>2</egb:numerLokalu>
    </egb:EGB_AdresZameldowania>
  </gml:featureMember>
</gml:FeatureCollection>

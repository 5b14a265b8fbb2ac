CREATE PROCEDURE LanroVoUpdPegMsgs
    @PoExpediteDays int,
    @PoDelayDays int,
    @ProdExpediteDays int,
    @ProdDelayDays int,
    @MsgDifWhs nvarchar(1),
    @MsgEoq nvarchar(1),
    @MsgOMin nvarchar(1),
    @MsgMultSup nvarchar(1)
AS
-- Writes the pegging message of each result row, the first that applies: EXPEDITE when a
-- purchase or production order is due more than the expedite days after its demand, DELAY when
-- it is due more than the delay days before it, with @MsgMultSup N only on the first result row
-- of each order, then as switched on WHSE when supply and demand warehouses differ, EOQ or ORDMIN
-- when a planned supply is below the economic or minimum order quantity of the item.
UPDATE [@LBSIPEGR]
SET U_PegCode = (CASE WHEN julianday(U_SupDue) - julianday(U_DemDue) > (CASE U_SupType WHEN 'PO' THEN @PoExpediteDays ELSE @ProdExpediteDays END)
                      THEN 'EXPEDITE' ELSE 'DELAY' END),
    U_PegMsg = (CASE WHEN julianday(U_SupDue) - julianday(U_DemDue) > (CASE U_SupType WHEN 'PO' THEN @PoExpediteDays ELSE @ProdExpediteDays END)
                     THEN 'Expedite: supply due ' || date(U_SupDue) || ', needed ' || date(U_DemDue)
                     ELSE 'Delay: supply due ' || date(U_SupDue) || ', needed ' || date(U_DemDue) END)
WHERE U_SupType IN ('PO','PRDORD') AND IFNULL(U_PegCode, '') = ''
  AND (julianday(U_SupDue) - julianday(U_DemDue) > (CASE U_SupType WHEN 'PO' THEN @PoExpediteDays ELSE @ProdExpediteDays END)
       OR julianday(U_DemDue) - julianday(U_SupDue) > (CASE U_SupType WHEN 'PO' THEN @PoDelayDays ELSE @ProdDelayDays END))
  AND (@MsgMultSup = 'Y' OR Code = (SELECT MIN(R.Code) FROM [@LBSIPEGR] R
        WHERE R.U_ItemCode = [@LBSIPEGR].U_ItemCode AND R.U_SupType = [@LBSIPEGR].U_SupType
          AND R.U_SupDocNum = [@LBSIPEGR].U_SupDocNum AND R.U_SupLineNum = [@LBSIPEGR].U_SupLineNum));
UPDATE [@LBSIPEGR]
SET U_PegCode = 'WHSE', U_PegMsg = 'Supply warehouse ' || U_SupWhsCode || ' differs from demand warehouse ' || U_DemWhsCode
WHERE @MsgDifWhs = 'Y' AND IFNULL(U_PegCode, '') = '' AND U_SupWhsCode <> U_DemWhsCode;
UPDATE [@LBSIPEGR]
SET U_PegCode = 'EOQ', U_PegMsg = 'Planned quantity below the economic order quantity'
WHERE @MsgEoq = 'Y' AND IFNULL(U_PegCode, '') = '' AND U_SupType IN ('PPO','PPOREQ','PPRDORD','PWO')
  AND U_SupQtyPeg < (SELECT IFNULL(OITM.U_LBSIEOQ, 0) FROM OITM WHERE OITM.ItemCode = [@LBSIPEGR].U_ItemCode);
UPDATE [@LBSIPEGR]
SET U_PegCode = 'ORDMIN', U_PegMsg = 'Planned quantity below the minimum order quantity'
WHERE @MsgOMin = 'Y' AND IFNULL(U_PegCode, '') = '' AND U_SupType IN ('PPO','PPOREQ','PPRDORD','PWO')
  AND U_SupQtyPeg < (SELECT IFNULL(OITM.MinOrdrQty, 0) FROM OITM WHERE OITM.ItemCode = [@LBSIPEGR].U_ItemCode);
